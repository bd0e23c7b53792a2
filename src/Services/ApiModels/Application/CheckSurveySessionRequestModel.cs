/*
 * Request carrying only the id of the job whose survey session is checked.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class CheckSurveySessionRequestModel
    {
        public Guid JobId { get; set; }
    }
}
