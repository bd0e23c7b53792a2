/*
 * Request naming the application for the horizontal offer stage.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetHorizontalOfferStageRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
