/*
 * Holds the paging fields and free-text search key that request one page of accounts.
 */
namespace ApplicantApp.Services.ApiModels.General
{
    public class GetAccountsRequestModel
    {
        public int PageCount { get; set; }
        public int PageNumber { get; set; }
        public string SearchKey { get; set; }
    }
}
