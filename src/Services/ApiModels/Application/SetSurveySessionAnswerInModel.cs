/*
 * Answers for one survey session with a free-text description. The type derives from
 * BaseResponseModel, and its constructor starts the answer list empty.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class SetSurveySessionAnswerInModel : BaseResponseModel
    {
        public Guid SurveySessionID { get; set; }

        public string Description { get; set; }

        public List<Answer> Answers { get; set; }

        public SetSurveySessionAnswerInModel()
        {
            Answers = new List<Answer>();
        }
    }
}
