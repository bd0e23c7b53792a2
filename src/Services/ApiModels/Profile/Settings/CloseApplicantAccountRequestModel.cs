/*
 * Request payload for closing the account, carrying the password and a free-text closure reason.
 */
namespace ApplicantApp.Services.ApiModels.Profile.Settings
{
    public class CloseApplicantAccountRequestModel
    {
        #region Constructors

        public CloseApplicantAccountRequestModel()
        {
        }

        #endregion

        #region Properties

        public string Password { get; set; }

        public string AccountClosureReason { get; set; }

        #endregion
    }
}
