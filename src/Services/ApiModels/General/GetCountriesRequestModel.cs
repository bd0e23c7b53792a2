// ReSharper disable InconsistentNaming

namespace ApplicantApp.Services.ApiModels.General
{
    /// <summary>
    /// Has the same paging and search shape as the account, certification and city requests, but
    /// without the city request's page flag.
    /// </summary>
    public class GetCountriesRequestModel
    {
        public int PageCount { get; set; }
        public int PageNumber { get; set; }
        public string SearchKey { get; set; }
    }
}
