/*
 * Request pairing an application with a survey session, and a response that adds nothing to the
 * base response fields.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class UpdateSurveySessionRequestModel : BaseResponseModel
    {
        public Guid ApplicationId { get; set; }
        public Guid SurveySessionId { get; set; }
    }

    public class UpdateSurveySessionResponseModel : BaseResponseModel
    {

    }
}
