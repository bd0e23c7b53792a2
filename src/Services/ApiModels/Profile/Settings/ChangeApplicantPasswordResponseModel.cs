/*
 * Response to a password change with the same two integers, PasswordMinTime and
 * PasswordChangeResult, as the new-password response.
 */
namespace ApplicantApp.Services.ApiModels.Profile.Settings
{
    public class ChangeApplicantPasswordResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        public int PasswordMinTime { get; set; }

        public int PasswordChangeResult { get; set; }

        #endregion
    }
}
