/*
 * Returns one page of companies together with a TotalRecordCount that is set separately from the
 * list. Each company is reduced to its Guid and display name.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetAccountsResponseModel : BaseResponseModel
    {
        public List<Company> Companies { get; set; }
        public GetAccountsResponseModel()
        {
            // Creating the list here means a response whose Companies field is never assigned
            // still enumerates as empty rather than throwing on null.
            Companies = new List<Company>();
        }
        public int TotalRecordCount { get; set; }
    }
    public class Company
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
