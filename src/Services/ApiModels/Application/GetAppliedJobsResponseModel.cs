/*
 * Response listing applied jobs. Each AppliedJobItemModel carries job, ad and application ids,
 * display texts, an unread message count, the current and previous stage categories, and several
 * flags. The constructor starts the list empty, so a response with no jobs still holds an empty
 * list rather than null.
 */
using System;
using System.Collections.Generic;
using ApplicantApp.Constants;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class GetAppliedJobsResponseModel : BaseResponseModel
    {
        public List<AppliedJobItemModel> AppliedJobs { get; set; }

        public GetAppliedJobsResponseModel()
        {
            AppliedJobs = new List<AppliedJobItemModel>();
        }
    }

    public class AppliedJobItemModel
    {
        public Guid JobId { get; set; }

        public Guid JobAdId { get; set; }

        public string JobName { get; set; }

        public string ProcessText { get; set; }

        public int UnreadMessagesCount { get; set; }

        public Guid ApplicationId { get; set; }

        /// <summary>
        /// LastUpdatedDate holds the raw value and LastUpdatedText is a separate string; nothing
        /// here keeps the two in step.
        /// </summary>
        public DateTime LastUpdatedDate { get; set; }

        public string LastUpdatedText { get; set; }

        /// <summary>
        /// Current and previous stages share the ApplicationStageCategories type, so the two can be
        /// compared directly.
        /// </summary>
        public ApplicationStageCategories ApplicationStageCategory { get; set; }

        public bool UserNeedAction { get; set; }

        public ApplicationStageCategories ApplicationPreviousStageCategory { get; set; }

        public string JobSubDefinition { get; set; }

        public bool IsPrestige { get; set; }

        public bool IsJobAdActive { get; set; }

        /// <summary>
        /// Timeline and journey values are plain integers, and no range is enforced here.
        /// </summary>
        public int TimelineDefinitionResult { get; set; }

        public int JourneyType { get; set; }
        public bool IsRequiredJobQualifications { get; set; }
    }
}
