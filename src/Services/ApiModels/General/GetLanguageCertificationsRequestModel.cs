/*
 * Paged search request for language certifications; page fields default to zero and the search key
 * to null.
 */
namespace ApplicantApp.Services.ApiModels.General
{
    public class GetLanguageCertificationsRequestModel
    {
        public int PageCount { get; set; }
        public int PageNumber { get; set; }
        public string SearchKey { get; set; }
    }
}
