/*
 * Request identifying the required-document entry and application whose uploaded preboarding file
 * is removed.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class DeletePreboardingRequiredDocumentRequestModel
    {
        public Guid ApplicationRequiredDocumentId { get; set; }

        public Guid ApplicationId { get; set; }
    }
}
