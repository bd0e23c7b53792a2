/*
 * Response shape for a hired-to-job check, adding a single IsHired flag to its base response type.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class CheckIfApplicantHiredToJobResponseModel : BaseResponseModel
    {
        #region Constructors

        public CheckIfApplicantHiredToJobResponseModel()
        {
        }

        #endregion

        #region Properties

        public bool IsHired { get; set; }

        #endregion
    }
}
