/*
 * Two LinkedIn page types, with Login as 1 and Register as 2.
 */
namespace ApplicantApp.Constants
{
    public enum LinkedinPageTypes
    {
        Login = 1,
        Register = 2
    }
}
