/*
 * Response bundling two lists on top of the base response fields: survey sessions and job
 * qualification entries. The constructor creates both lists empty, so callers can add to them or
 * enumerate them without a null check. SurveySessionModel is the same type used by the survey
 * questions response.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class GetApplicationCompleteControlResponseModel : BaseResponseModel
    {
        public List<SurveySessionModel> SurveySessionList { get; set; }
        public List<GetJobQualificationControl> QualificationControls { get; set; }

        public GetApplicationCompleteControlResponseModel()
        {
            SurveySessionList = new List<SurveySessionModel>();
            QualificationControls = new List<GetJobQualificationControl>();
        }
    }

    /// <summary>
    /// One qualification entry, holding its id with a display name and a description.
    /// </summary>
    public class GetJobQualificationControl
    {
        public Guid QualificationId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
