/*
 * Request naming the company contact to remove and its owning application.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class DeleteApplicantCompanyContactRequestModel
    {
        public Guid CompanyContactId { get; set; }
        public Guid ApplicationId { get; set; }
    }
}
