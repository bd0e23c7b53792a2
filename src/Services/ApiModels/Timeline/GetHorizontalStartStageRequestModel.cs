/*
 * Request naming the application for the horizontal start stage.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetHorizontalStartStageRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
