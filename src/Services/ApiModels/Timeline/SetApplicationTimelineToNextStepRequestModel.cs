/*
 * Request naming the application and its timeline entry to advance to the next step.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class SetApplicationTimelineToNextStepRequestModel
    {
        public Guid ApplicationId { get; set; }

        public Guid ApplicationTimelineId { get; set; }
    }
}
