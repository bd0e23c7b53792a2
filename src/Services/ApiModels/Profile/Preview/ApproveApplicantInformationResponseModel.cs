/*
 * Response to approving applicant information; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile.Preview
{
    public class ApproveApplicantInformationResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
