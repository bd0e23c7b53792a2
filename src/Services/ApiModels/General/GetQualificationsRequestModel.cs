/*
 * Paged search request for qualifications; page fields default to zero and the search key to null.
 */
namespace ApplicantApp.Services.ApiModels.General
{
    public class GetQualificationsRequestModel
    {
        public int PageCount { get; set; }
        public int PageNumber { get; set; }
        public string SearchKey { get; set; }
    }
}
