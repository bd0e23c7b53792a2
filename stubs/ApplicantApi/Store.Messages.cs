// Stand-in for the applicant API server's database: the conversations between recruiters and
// applicants (one per application) and the surveys sent in them.
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels.Survey;

namespace ApplicantApi
{
    public partial class Store
    {
        /// <summary>
        /// One conversation per application, with the recruiter who leads it.
        /// </summary>
        public List<Conversation> Conversations { get; set; } = new List<Conversation>();

        public Conversation ConversationOf(Applicant applicant, Guid applicationId)
        {
            return Conversations.FirstOrDefault(c => c.ApplicantId == applicant.Id && c.ApplicationId == applicationId);
        }

        public SurveySession SurveySessionOf(Applicant applicant, Guid surveySessionId)
        {
            return Conversations.Where(c => c.ApplicantId == applicant.Id).SelectMany(c => c.Messages)
                .Select(m => m.SurveySession).FirstOrDefault(s => s?.Id == surveySessionId);
        }
    }

    public class Conversation
    {
        public Guid ApplicationId { get; set; }
        public Guid ApplicantId { get; set; }
        public string JobName { get; set; }
        /// <summary>
        /// The application's stage (ApplicationStageCategories); the applicant writes only past
        /// the tool process (above 20).
        /// </summary>
        public int StageCategory { get; set; }
        public string RecruiterFullName { get; set; }
        public string RecruiterOrganization { get; set; }
        /// <summary>
        /// Base64 of the recruiter's picture.
        /// </summary>
        public string RecruiterPicture { get; set; }
        /// <summary>
        /// In the order they were written.
        /// </summary>
        public List<ConversationMessage> Messages { get; set; } = new List<ConversationMessage>();
    }

    public class ConversationMessage
    {
        public Guid Id { get; set; }
        public DirectionType Direction { get; set; }
        public string Text { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// A recruiter's message the applicant has read.
        /// </summary>
        public bool IsRead { get; set; }
        /// <summary>
        /// The survey this message asks the applicant to answer, if any.
        /// </summary>
        public SurveySession SurveySession { get; set; }
    }

    public class SurveySession
    {
        public Guid Id { get; set; }
        public List<SurveySessionQuestionResponseModel> Questions { get; set; } = new List<SurveySessionQuestionResponseModel>();
        /// <summary>
        /// The answers last sent (none until the applicant answers) and the comment.
        /// </summary>
        public List<AnswerModel> Answers { get; set; } = new List<AnswerModel>();
        public string Comment { get; set; }
    }
}
