/*
 * Request naming the application whose job offer is fetched.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetApplicationJobOfferRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
