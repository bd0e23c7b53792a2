/*
 * Request naming the application whose evaluation required documents are listed.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class GetEvaluationRequiredDocumentListRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
