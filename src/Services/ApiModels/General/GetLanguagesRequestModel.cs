/*
 * Paged search request for languages; page fields default to zero and the search key to null.
 */
namespace ApplicantApp.Services.ApiModels.General
{
    public class GetLanguagesRequestModel
    {
        public int PageCount { get; set; }
        public int PageNumber { get; set; }
        public string SearchKey { get; set; }
    }
}
