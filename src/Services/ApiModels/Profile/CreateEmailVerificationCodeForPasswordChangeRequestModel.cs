/*
 * Request carrying only the email address for a password-change verification code.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class CreateEmailVerificationCodeForPasswordChangeRequestModel
    {
        #region Properties

        public string Email { get; set; }

        #endregion
    }
}
