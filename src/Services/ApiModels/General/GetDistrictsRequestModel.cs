/*
 * Paging request for districts; both integers default to zero when not sent.
 */
namespace ApplicantApp.Services.ApiModels.General
{
    public class GetDistrictsRequestModel
    {
        public int PageCount { get; set; }
        public int PageNumber { get; set; }
    }
}
