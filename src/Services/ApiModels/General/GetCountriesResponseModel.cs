/*
 * Returns one page of countries with a separately set TotalRecordCount. The constructor creates
 * the list empty so readers can enumerate it without a null check.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetCountriesResponseModel : BaseResponseModel
    {
        public List<Country> Countries { get; set; }

        public GetCountriesResponseModel()
        {
            Countries = new List<Country>();
        }
        public int TotalRecordCount { get; set; }
    }

    /// <summary>
    /// Besides its name and code, each country carries PhoneCode as a string.
    /// </summary>
    public class Country
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string PhoneCode { get; set; }
    }
}
