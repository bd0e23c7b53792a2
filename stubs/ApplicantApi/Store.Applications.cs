// Stand-in for the applicant API server's database: the applicants' applications, the stages each
// has reached (the message, interviews and history of each) and the referees given for them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels.Timeline;

namespace ApplicantApi
{
    public partial class Store
    {
        public List<JobApplication> Applications { get; set; } = new List<JobApplication>();

        public JobApplication ApplicationOf(Applicant applicant, Guid applicationId)
        {
            return Applications.FirstOrDefault(a => a.ApplicantId == applicant.Id && a.Id == applicationId);
        }

        /// <summary>
        /// A new application of the applicant to the advert, at the application stage.
        /// </summary>
        public JobApplication AddApplication(Applicant applicant, JobAd ad)
        {
            var application = new JobApplication
            {
                Id = Guid.NewGuid(),
                ApplicantId = applicant.Id,
                JobAdId = ad.Id,
                Stage = ApplicationStageCategories.Application,
                JourneyType = (int)JourneyType.NotExperienced,
                TimelineDefinitionResult = (int)TimelineDefinitionResults.Success,
                LastUpdatedDate = DateTime.Now
            };
            application.Stages.Add(new ApplicationStage
            {
                ApplicationTimelineId = Guid.NewGuid(),
                Category = ApplicationStageCategories.Application,
                HorizontalTitle = "Başvurun alındı",
                SmallDescription = "Başvurunu inceleyip en kısa sürede sana döneceğiz.",
                TimelineDefinitionResult = TimelineDefinitionResult.PENDING,
                SystemStatusCode = 100,
                History = { new ProcessItem { Description = "Başvurunu yaptın", Date = application.LastUpdatedDate } }
            });
            Applications.Add(application);
            return application;
        }
    }

    public partial class JobApplication
    {
        public Guid Id { get; set; }
        public Guid ApplicantId { get; set; }
        public Guid JobAdId { get; set; }
        /// <summary>
        /// The stage reached. With UserNeedAction the applicant still has to move on from
        /// PreviousStage (its message offers the next step) to this one.
        /// </summary>
        public ApplicationStageCategories Stage { get; set; }
        public ApplicationStageCategories PreviousStage { get; set; }
        public bool UserNeedAction { get; set; }
        /// <summary>
        /// JourneyType: 1 (experienced) has no tool process.
        /// </summary>
        public int JourneyType { get; set; }
        /// <summary>
        /// TimelineDefinitionResults: 2 for a process that ended at Stage.
        /// </summary>
        public int TimelineDefinitionResult { get; set; }
        public bool Withdrawn { get; set; }
        public DateTime LastUpdatedDate { get; set; }
        /// <summary>
        /// The reached stages in order; a seeded stage beyond Stage is the next one to move on to.
        /// </summary>
        public List<ApplicationStage> Stages { get; set; } = new List<ApplicationStage>();
        public List<ReferrerEmployeeItemModel> References { get; set; } = new List<ReferrerEmployeeItemModel>();
        /// <summary>
        /// The collective interview slots booked (their Ids).
        /// </summary>
        public List<string> BookedSlots { get; set; } = new List<string>();

        public bool IsPassed => Withdrawn || TimelineDefinitionResult == (int)TimelineDefinitionResults.Fail;

        /// <summary>
        /// The stage's data, if the application has reached it.
        /// </summary>
        public ApplicationStage StageOf(ApplicationStageCategories category)
        {
            return category <= Stage ? Stages.FirstOrDefault(s => s.Category == category) : null;
        }

        /// <summary>
        /// The applicant moves on from the stage whose message offered it: to Stage when an action
        /// was pending, else to the next seeded stage. False when there is nothing to move on to.
        /// </summary>
        public bool MoveOn(ApplicationStage from)
        {
            var next = Stages.FirstOrDefault(s => s.Category > Stage);
            if (!UserNeedAction && (next == null || from.Category != Stage))
                return false;

            from.ApplicantInteracted = true;
            LastUpdatedDate = DateTime.Now;
            if (UserNeedAction)
                UserNeedAction = false;
            else
            {
                PreviousStage = Stage;
                Stage = next.Category;
            }
            Stages.First(s => s.Category == Stage).History.Add(new ProcessItem { Description = "Sonraki aşamaya geçtin", Date = LastUpdatedDate });
            return true;
        }
    }

    /// <summary>
    /// A stage of an application: the message the app shows for it (the definition the stage
    /// routes answer), its interviews or exams, and what happened in it.
    /// </summary>
    public class ApplicationStage : TimelineDefinitionItemModel
    {
        public ApplicationStageCategories Category { get; set; }
        public List<ProcessItem> History { get; set; } = new List<ProcessItem>();

        [OnDeserialized]
        void GiveId(StreamingContext context)
        {
            if (ApplicationTimelineId == Guid.Empty)
                ApplicationTimelineId = Guid.NewGuid();
        }
    }
}
