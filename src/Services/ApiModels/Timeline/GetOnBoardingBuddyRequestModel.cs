/*
 * Request naming the application whose onboarding buddy is fetched.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetOnBoardingBuddyRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
