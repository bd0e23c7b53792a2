/*
 * Four outcomes of a password change attempt, with Success as 1.
 */
namespace ApplicantApp.Constants
{
    public enum PasswordChangeResult
    {
        Success = 1,
        OldPasswordIsWrong = 2,
        HaveSamePasswordBefore = 3,
        NotInMinTime = 4,
    }
}
