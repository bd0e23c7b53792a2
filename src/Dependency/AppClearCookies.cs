using Xamarin.Forms;

namespace ApplicantApp.Dependency
{
    /// <summary>
    /// Clears the cookies of the platform's cookie store.
    /// </summary>
    public class AppClearCookies : IClearCookies
    {
        public void Clear()
        {
            DependencyService.Get<IClearCookies>()?.Clear();
        }
    }
}
