/*
 * Request that uploads one file for a required application document, sending its content as a
 * Base64 string with its name and MIME type.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class CreatePreboardingRequiredDocumentRequestModel
    {
        public Guid ApplicationRequiredDocumentId { get; set; }

        public Guid ApplicationId { get; set; }

        public string FileName { get; set; }

        public string MimeType { get; set; }

        public string Base64String { get; set; }
    }
}
