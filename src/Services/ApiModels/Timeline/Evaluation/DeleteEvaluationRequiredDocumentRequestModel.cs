/*
 * Request naming an application and, by ApplicationDocumentId, the evaluation document to remove.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class DeleteEvaluationRequiredDocumentRequestModel
    {
        public Guid ApplicationId { get; set; }
        public Guid ApplicationDocumentId { get; set; }
    }
}
