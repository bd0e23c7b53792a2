/*
 * Request carrying the profile photo image as one Base64 string.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class UploadApplicantProfilePhotoRequestModel
    {
        #region Properties

        public string EntityImageBase64 { get; set; }

        #endregion
    }
}
