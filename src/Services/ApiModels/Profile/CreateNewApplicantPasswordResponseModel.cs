/*
 * Response to setting a new password, returning two integers: PasswordMinTime and a
 * PasswordChangeResult code.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class CreateNewApplicantPasswordResponseModel : BaseResponseModel
    {
        #region Properties

        public int PasswordMinTime { get; set; }

        public int PasswordChangeResult { get; set; }

        #endregion
    }
}
