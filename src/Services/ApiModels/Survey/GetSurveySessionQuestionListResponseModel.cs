/*
 * Response shape for a survey session's questions: the envelope holds a list of questions, and
 * each question carries its name, identifier, an integer answer type, selectable options and scale
 * labels. Every constructor here starts its lists empty, so a new instance never holds a null list
 * until one is assigned.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Survey
{
    public class GetSurveySessionQuestionListResponseModel : BaseResponseModel
    {
        public GetSurveySessionQuestionListResponseModel()
        {
            SurveySessionQuestionsList = new List<SurveySessionQuestionResponseModel>();
        }

        public List<SurveySessionQuestionResponseModel> SurveySessionQuestionsList { get; set; }
    }

    public class SurveySessionQuestionResponseModel
    {
        public SurveySessionQuestionResponseModel()
        {
            ScaleOptions = new List<string>();

            QuestionOptionList = new List<QuestionOptionResponseModel>();
        }

        public string QuestionName { get; set; }
        public Guid QuestionId { get; set; }
        public int AnswerType { get; set; }

        public List<QuestionOptionResponseModel> QuestionOptionList { get; set; }

        public List<string> ScaleOptions { get; set; }
    }

    public class QuestionOptionResponseModel
    {
        public Guid QuestionOptionID { get; set; }
        public string QuestionOptionName { get; set; }
    }
}
