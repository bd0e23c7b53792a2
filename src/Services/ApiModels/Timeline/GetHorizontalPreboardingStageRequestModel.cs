/*
 * Request naming the application for the horizontal preboarding stage.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetHorizontalPreboardingStageRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
