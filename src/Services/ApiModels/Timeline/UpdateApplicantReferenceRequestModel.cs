/*
 * Request that edits an existing reference, naming it and its application, with new name, phone,
 * employer, position and country identifier.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class UpdateApplicantReferenceRequestModel
    {
        public Guid ApplicantReferenceId { get; set; }

        public string Name { get; set; }

        public string SurName { get; set; }

        public string CellPhone { get; set; }

        public string CompanyName { get; set; }

        public string Position { get; set; }

        public Guid CountryId { get; set; }

        public Guid ApplicationId { get; set; }
    }
}
