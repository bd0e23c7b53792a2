/*
 * Six results of an email existence check, numbered 1 to 6, so the zero default matches no member.
 */
namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public enum CheckEmailExistingStatus
    {
        DoesNotExist = 1,
        UserHasNoEmailVerification = 2,
        Deactive = 3,
        EmailExist = 4,
        EmailSubscription = 5,
        AccountClosed = 6
    }
}
