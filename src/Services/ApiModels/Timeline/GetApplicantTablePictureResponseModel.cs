/*
 * Response carrying one picture as a Base64 string with its MIME type.
 */
namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetApplicantTablePictureResponseModel : BaseResponseModel
    {
        public string Base64String { get; set; }

        public string MimeType { get; set; }
    }
}
