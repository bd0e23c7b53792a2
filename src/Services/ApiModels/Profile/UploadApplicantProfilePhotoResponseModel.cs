/*
 * Response to uploading the profile photo; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class UploadApplicantProfilePhotoResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
