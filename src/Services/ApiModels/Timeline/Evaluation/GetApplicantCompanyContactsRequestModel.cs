/*
 * Request naming the application whose company contacts are listed.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class GetApplicantCompanyContactsRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
