/*
 * Request naming the application for the horizontal application stage.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetHorizontalApplicationStageRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
