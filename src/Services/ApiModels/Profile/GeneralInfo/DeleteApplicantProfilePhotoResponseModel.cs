/*
 * Response to deleting the profile photo; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class DeleteApplicantProfilePhotoResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
