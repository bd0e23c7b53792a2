/*
 * Response to changing handicapped data; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class ModifyApplicantHandicappedResponseModel : BaseResponseModel
    {
        #region Constructor

        #endregion

        #region Propertys

        #endregion
    }
}
