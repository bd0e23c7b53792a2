/*
 * Request that adds a reference person to an application, with name, phone, employer, position and
 * a country identifier.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class CreateApplicantReferenceRequestModel
    {
        public string Name { get; set; }

        public string SurName { get; set; }

        public string CellPhone { get; set; }
         
        public string CompanyName { get; set; }

        public string Position { get; set; }

        public Guid CountryId { get; set; }

        public Guid ApplicationId { get; set; }
    }
}
