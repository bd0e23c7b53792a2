/*
 * Request naming the application for the horizontal evaluation stage.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetHorizontalEvaluationStageRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
