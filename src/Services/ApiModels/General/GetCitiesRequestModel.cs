/*
 * Holds the paging and search input for the city lookup, plus a flag marking a call made from the
 * job search page.
 */
namespace ApplicantApp.Services.ApiModels.General
{
    public class GetCitiesRequestModel
    {
        public int PageCount { get; set; }
        public int PageNumber { get; set; }
        public string SearchKey { get; set; }
        /// <summary>
        /// Starts as false, the same as an unset bool, so only callers that assign it send true.
        /// </summary>
        public bool IsJobSearchPage { get; set; } = false;
    }
}
