/*
 * Response with the buddy's full name and email, a nullable job start date and its text form.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetOnBoardingBuddyResponseModel : BaseResponseModel
    {
        public string FullName { get; set; }

        public string Email { get; set; }

        public DateTime? JobStartDate { get; set; }

        public string JobStartDateText { get; set; }
    }
}
