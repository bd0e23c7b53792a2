/*
 * Response to updating military status; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class UpdateApplicantMilitaryStatusResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
