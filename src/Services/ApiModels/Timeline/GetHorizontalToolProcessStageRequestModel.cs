/*
 * Request naming the application for the horizontal tool process stage.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetHorizontalToolProcessStageRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
