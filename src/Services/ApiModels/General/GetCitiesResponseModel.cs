/*
 * Returns one page of cities with a separately set TotalRecordCount. The constructor creates
 * Cities empty so an unassigned field still enumerates.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetCitiesResponseModel : BaseResponseModel
    {
        public List<City> Cities { get; set; }
        public GetCitiesResponseModel()
        {
            Cities = new List<City>();
        }
        public int TotalRecordCount { get; set; }
    }

    /// <summary>
    /// Each city carries a display name and a code. CountryId holds a Guid of the same type as
    /// Country.Id, and AppearJobFilter is a per-city flag tied to the job filter.
    /// </summary>
    public class City
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public Guid CountryId { get; set; }
        public bool AppearJobFilter { get; set; }
    }
}
