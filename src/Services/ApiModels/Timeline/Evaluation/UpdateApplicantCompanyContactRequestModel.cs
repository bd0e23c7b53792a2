/*
 * Request that changes an existing company contact of an application, sending its identifier with
 * the new name, surname and relation level.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class UpdateApplicantCompanyContactRequestModel
    {
        public Guid CompanyContactId { get; set; }
        public string CompanyContactName { get; set; }

        public string CompanyContactSurname { get; set; }

        public string CompanyContactRelationLevel { get; set; }
        public Guid ApplicationId { get; set; }
    }
}
