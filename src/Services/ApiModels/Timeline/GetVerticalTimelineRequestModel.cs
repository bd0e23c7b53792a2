/*
 * Request naming the application whose vertical timeline is fetched; its constructor does nothing.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetVerticalTimelineRequestModel
    {
        public GetVerticalTimelineRequestModel()
        {
        }

        public Guid ApplicationId { get; set; }
    }
}
