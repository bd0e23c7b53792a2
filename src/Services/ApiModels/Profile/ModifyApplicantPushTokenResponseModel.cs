/*
 * Response to changing the push token; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class ModifyApplicantPushTokenResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
