/*
 * Request that adds a company contact, given name, surname and relation level as text, to one
 * application.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class CreateApplicantCompanyContactRequestModel
    {
        public string CompanyContactName { get; set; }
        public string CompanyContactSurname { get; set; }
        public string CompanyContactRelationLevel { get; set; }
        public Guid ApplicationId { get; set; }
    }
}
