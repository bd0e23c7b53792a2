/*
 * Request setting the CV's IsActive flag, the same flag the CV status query returns.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class UpdateApplicantCVStatusRequestModel
    {
        #region Constructors

        public UpdateApplicantCVStatusRequestModel()
        {
        }

        #endregion

        #region Properties

        public bool IsActive { get; set; }

        #endregion
    }
}
