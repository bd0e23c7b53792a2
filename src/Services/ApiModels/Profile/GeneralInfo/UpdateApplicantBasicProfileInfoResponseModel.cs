/*
 * Response to updating basic profile data; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class UpdateApplicantBasicProfileInfoResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
