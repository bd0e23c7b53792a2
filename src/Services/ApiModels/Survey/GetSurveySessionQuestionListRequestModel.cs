/*
 * Request naming, by identifier, the survey session whose questions are fetched.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Survey
{
    public class GetSurveySessionQuestionListRequestModel
    {
        public Guid SurveySessionId { get; set; }
    }
}
