/*
 * Request that uploads a file for an evaluation required document, as a Base64 string plus file
 * name and MIME type.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class CreateEvaluationRequiredDocumentRequestModel
    {
        public Guid ApplicationId { get; set; }

        public Guid ApplicationRequiredDocumentId { get; set; }

        public string FileName { get; set; }

        public string MimeType { get; set; }

        public string Base64String { get; set; }
    }
}
