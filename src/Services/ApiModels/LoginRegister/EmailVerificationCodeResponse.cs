/*
 * Four verification code outcomes numbered 1 to 4; the success case is 3, not the first value.
 */
namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public enum EmailVerificationCodeResponse
    {
        EmailVerificationCodeDissimilarity = 1,
        EmailVerificationCodeExpired = 2,
        EmailVerificationCodeSucceed = 3,
        ApplicantHasNotFound = 4
    }
}
