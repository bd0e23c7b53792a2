/*
 * Response carrying one survey session id beside the base response fields.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class SetSurveySessionQuestionAnswerListResponseModelForApplication : BaseResponseModel
    {
        public Guid SurveySessionID { get; set; }
    }
}
