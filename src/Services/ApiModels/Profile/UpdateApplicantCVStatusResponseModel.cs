/*
 * Response to updating the CV status; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class UpdateApplicantCVStatusResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
