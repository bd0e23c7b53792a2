/*
 * Returns the applicant Guid produced by an email subscription request, together with the IsExist
 * flag.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Job
{
    public class CreateApplicantEmailSubscriptionResponseModel : BaseResponseModel
    {
        public Guid ApplicantId { get; set; }
        public bool IsExist { get; set; }
    }
}
