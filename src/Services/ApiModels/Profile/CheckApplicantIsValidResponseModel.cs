/*
 * Response shape for an applicant validity check, adding a single IsValid flag to its base
 * response type.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class CheckApplicantIsValidResponseModel : BaseResponseModel
    {
        #region Constructors

        public CheckApplicantIsValidResponseModel()
        {
        }

        #endregion

        #region Properties

        public bool IsValid { get; set; }

        #endregion
    }
}
