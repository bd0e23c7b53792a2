/*
 * Request naming the application whose preboarding required documents are listed.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetPreboardingRequiredDocumentListRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
