/*
 * Request payload for uploading a CV: the file name, MIME type and file content as a Base64
 * string.
 */
namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class UploadApplicantCVRequestModel
    {
        #region Constructors

        #endregion

        #region Properties

        public string FileName { get; set; }

        public string MimeType { get; set; }

        public string Base64String { get; set; }

        #endregion
    }
}
