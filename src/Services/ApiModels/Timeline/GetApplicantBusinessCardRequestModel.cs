/*
 * Request naming the application whose business card details are fetched.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetApplicantBusinessCardRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
