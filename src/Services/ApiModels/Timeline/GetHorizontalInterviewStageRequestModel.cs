/*
 * Request naming the application for the horizontal interview stage.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetHorizontalInterviewStageRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
