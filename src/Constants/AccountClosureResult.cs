/*
 * Lists three outcomes of an account closure attempt, numbered one to three.
 */
namespace ApplicantApp.Constants
{
    public enum AccountClosureResult
    {
        Success = 1,
        PasswordIsWrong = 2,
        ApplicantNotFound = 3
    }
}
