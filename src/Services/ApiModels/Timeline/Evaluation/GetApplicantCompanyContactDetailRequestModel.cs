/*
 * Request naming one company contact and its application, for fetching that contact's details.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class GetApplicantCompanyContactDetailRequestModel
    {
        public Guid CompanyContactId { get; set; }
        public Guid ApplicationId { get; set; }
    }
}
