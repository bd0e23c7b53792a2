/*
 * Request payload for changing a password: the current password plus the new one entered twice.
 */
namespace ApplicantApp.Services.ApiModels.Profile.Settings
{
    public class ChangeApplicantPasswordRequestModel
    {
        #region Constructors

        public ChangeApplicantPasswordRequestModel()
        {
        }

        #endregion

        #region Properties

        public string OldPassword { get; set; }

        public string NewPassword { get; set; }

        public string ConfirmNewPassword { get; set; }

        #endregion
    }
}
