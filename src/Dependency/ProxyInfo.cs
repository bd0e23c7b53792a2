using Xamarin.Forms;

namespace ApplicantApp.Dependency
{
    /// <summary>
    /// Gives the platform's proxy provider.
    /// </summary>
    public static class ProxyInfo
    {
        public static IProxyInfoProvider Current => DependencyService.Get<IProxyInfoProvider>();
    }
}
