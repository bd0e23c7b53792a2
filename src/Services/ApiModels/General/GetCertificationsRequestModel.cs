/*
 * Holds the paging fields and free-text search key for the certification lookup, the same shape as
 * the account request.
 */
namespace ApplicantApp.Services.ApiModels.General
{
    public class GetCertificationsRequestModel
    {
        public int PageCount { get; set; }
        public int PageNumber { get; set; }
        public string SearchKey { get; set; }
    }
}
