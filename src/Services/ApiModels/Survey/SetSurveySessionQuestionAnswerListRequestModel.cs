/*
 * Request that submits answers for one survey session, with an optional overall comment.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Survey
{
    public class SetSurveySessionQuestionAnswerListRequestModel
    {
        public SetSurveySessionQuestionAnswerListRequestModel()
        {
            Answers = new List<AnswerModel>();
        }

        public Guid SurveySessionId { get; set; }
        public List<AnswerModel> Answers { get; set; }

        public string Comment { get; set; }

    }

    /// <summary>
    /// Holds one question's answer in several typed slots; the nullable ones stay null unless set,
    /// so a sender can fill just the slot that fits.
    /// </summary>
    public class AnswerModel
    {
        public Guid QuestionID { get; set; }

        public int? AnswerType { get; set; }
        public int? AnswerScale { get; set; }

        public int? AnswerWholeNumber { get; set; }

        public bool? AnswerYesNo { get; set; }

        public float? AnswerCurrency { get; set; }

        public string AnswerComment { get; set; }

        /// <summary>
        /// Not nullable, so an unset value is Guid.Empty rather than null.
        /// </summary>
        public Guid AnswerSelectedOption { get; set; }

        /// <summary>
        /// No constructor here creates this list, so it is null unless assigned.
        /// </summary>
        public List<Guid> AnswerSelectedMultiOption { get; set; }

        public string Name { get; set; }
    }
}
