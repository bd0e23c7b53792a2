// Stand-in for the applicant API server's database: what a position asks before one applies to it
// (required qualifications, a survey) and the survey answers applicants send.
using System;
using System.Collections.Generic;
using ApplicantApp.Services.ApiModels.Application;

namespace ApplicantApi
{
    public partial class Store
    {
        /// <summary>
        /// The qualifications a position requires of its applicants, by the position's JobId.
        /// </summary>
        public Dictionary<Guid, List<GetJobQualificationControl>> JobQualifications { get; set; } = new Dictionary<Guid, List<GetJobQualificationControl>>();

        /// <summary>
        /// The survey a position asks its applicants to answer, by the position's JobId.
        /// </summary>
        public Dictionary<Guid, SurveySessionModel> JobSurveys { get; set; } = new Dictionary<Guid, SurveySessionModel>();

        /// <summary>
        /// The answers sent to the positions' surveys.
        /// </summary>
        public List<SurveyAnswerSet> SurveyAnswers { get; set; } = new List<SurveyAnswerSet>();
    }

    /// <summary>
    /// One applicant's answers to a survey; ApplicationId is set when they are linked to the
    /// application they were sent for.
    /// </summary>
    public class SurveyAnswerSet
    {
        public Guid Id { get; set; }
        public Guid ApplicantId { get; set; }
        public Guid SurveySessionId { get; set; }
        public Guid? ApplicationId { get; set; }
        public List<Answer> Answers { get; set; } = new List<Answer>();
    }
}
