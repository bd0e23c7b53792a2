/*
 * Paged search request for sectors; page fields default to zero and the search key to null.
 */
namespace ApplicantApp.Services.ApiModels.General
{
    public class GetSectorsRequestModel
    {
        public int PageCount { get; set; }
        public int PageNumber { get; set; }
        public string SearchKey { get; set; }
    }
}
