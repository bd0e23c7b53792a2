/*
 * Declares one method that returns the app's version number as a string.
 */
namespace ApplicantApp.Dependency
{
    public interface IAppVersion
    {
        string GetVersionNumber();
    }
}
