/*
 * Describes one timeline stage as each horizontal stage response returns it: titles and
 * descriptions, interaction flags, integer result and status codes, and a list of interviews. Each
 * interview carries date texts, an address, nullable start and end times and coordinates, an exam
 * type, a revision flag, its interviewers and any collective interview slots. Every constructor
 * here starts its lists empty.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class TimelineDefinitionItemModel
    {
        public TimelineDefinitionItemModel()
        {
            Interviews = new List<Interview>();
        }

        public Guid ApplicationTimelineId { get; set; }

        public bool ApplicantInteracted { get; set; }

        public string HorizontalTitle { get; set; } 

        public string BigDescription { get; set; }

        public string SmallDescription { get; set; }

        public bool RequiredUserInterActions { get; set; }

        public int TimelineDefinitionResult { get; set; }

        public List<Interview> Interviews { get; set; }

        public int SystemStatusCode { get; set; }

        public bool CheckAndShare { get; set; }

        public bool IsAdReference { get; set; }
    }

    public class Interview
    {
        public Interview()
        { 
            this.Interviewers = new List<Interviewers>();

            CollectiveInterviews = new List<CollectiveInterview>();
        }

        public string ToolProcessDateText { get; set; }

        public string InterviewDateText { get; set; }

        public string Address { get; set; }
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string Hour { get; set; }

        public List<Interviewers> Interviewers { get; set; }

        public List<CollectiveInterview> CollectiveInterviews { get; set; }

        public double? Longitude { get; set; }

        public double? Latitude { get; set; }

        /// <summary>
        /// Constants resolves to ApplicantApp.Constants through the enclosing namespace, since this
        /// file has no using for it.
        /// </summary>
        public Constants.ExamTypes ExamType { get; set; }

        public bool IsRevision { get; set; }
    }

    public class Interviewers
    {
        public string FullName { get; set; }

        public string Link { get; set; }
    }

    public class CollectiveInterview
    {
        /// <summary>
        /// Unlike Interview, this type keeps its identifiers, date and coordinates as strings, so
        /// callers convert them themselves.
        /// </summary>
        public string Id { get; set; }

        public string InterviewId { get; set; }

        public string Address { get; set; }

        public string Date { get; set; }

        public int RemainingQuota { get; set; }

        public string Longitude { get; set; }

        public string Latitude { get; set; }
    }

}
