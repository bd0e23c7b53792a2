/*
 * Declares one method that returns a System.Net.Http HttpClientHandler instance.
 */
using System.Net.Http;

namespace ApplicantApp.Dependency
{
    public interface IHTTPClientHandlerCreationService
    {
        HttpClientHandler GetInsecureHandler();
    }
}
