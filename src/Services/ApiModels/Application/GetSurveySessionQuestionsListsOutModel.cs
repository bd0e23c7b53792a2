/*
 * Response describing a job's survey as a three-level tree. The response holds survey sessions,
 * each session holds its questions, and each question holds its choice options and its scale
 * options. Every constructor creates its child lists empty, so a job without a survey can still be
 * returned with HasJobSurvey false and an empty session list. The same session type appears in the
 * application-complete control response.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class GetSurveySessionQuestionsListsOutModel : BaseResponseModel
    {
        public bool HasJobSurvey { get; set; }
        public Guid JobId { get; set; }
        public List<SurveySessionModel> SurveySessionList { get; set; }

        public GetSurveySessionQuestionsListsOutModel()
        {
            SurveySessionList = new List<SurveySessionModel>();
        }
    }

    public class SurveySessionModel
    {
        public Guid SurveySessionID { get; set; }
        public string SurveySessionName { get; set; }
        public string Description { get; set; }
        public List<SurveySessionQuestionModel> SurveySessionQuestionsList { get; set; }

        public SurveySessionModel()
        {
            SurveySessionQuestionsList = new List<SurveySessionQuestionModel>();
        }
    }

    public class SurveySessionQuestionModel
    {
        public string QuestionName { get; set; }
        public Guid QuestionId { get; set; }
        public string QuestionUrl { get; set; }
        public string QuestionUrlDescription { get; set; }
        /// <summary>
        /// AnswerType is a bare integer with no range enforced here. Every question carries both
        /// option lists, whatever this value is.
        /// </summary>
        public int AnswerType { get; set; }

        public List<QuestionOptionModel> QuestionOptionList { get; set; }

        public List<ScaleOptionItem> ScaleOptions { get; set; }

        /// <summary>
        /// OrderNo is a plain value; the question list is not sorted by it here.
        /// </summary>
        public int OrderNo { get; set; }
        public bool IsRequired { get; set; }

        public SurveySessionQuestionModel()
        {
            ScaleOptions = new List<ScaleOptionItem>();
            QuestionOptionList = new List<QuestionOptionModel>();
        }
    }

    public class QuestionOptionModel
    {
        public Guid QuestionOptionID { get; set; }
        public string QuestionOptionName { get; set; }
    }

    /// <summary>
    /// One point on a rating scale, pairing its label text with its integer value.
    /// </summary>
    public class ScaleOptionItem
    {
        public string Text { get; set; }
        public int Value { get; set; }
    }
}
