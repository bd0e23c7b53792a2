/*
 * Declares one parameterless method that clears cookies and returns nothing.
 */
namespace ApplicantApp.Dependency
{
    public interface IClearCookies
    {
        void Clear();
    }
}
