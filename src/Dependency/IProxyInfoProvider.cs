/*
 * Declares one method that returns proxy settings as a System.Net IWebProxy.
 */
using System.Net;

namespace ApplicantApp.Dependency
{
    public interface IProxyInfoProvider
    {
        IWebProxy GetProxySettings();
    }
}
