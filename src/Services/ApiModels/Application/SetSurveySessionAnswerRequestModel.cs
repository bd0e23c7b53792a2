/*
 * Request submitting the answers for one survey session, plus a comment. Each Answer holds one
 * typed slot per kind of answer next to the question id.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class SetSurveySessionAnswerRequestModel : BaseResponseModel
    {
        public Guid SurveySessionId { get; set; }

        /// <summary>
        /// No constructor creates this list, unlike in SetSurveySessionAnswerInModel, so it stays
        /// null until assigned.
        /// </summary>
        public List<Answer> Answers { get; set; }

        public string Comment { get; set; }
    }

    public class Answer
    {
        public Guid QuestionID { get; set; }

        public int? OrderNo { get; set; }

        public int? AnswerType { get; set; }

        public int? AnswerScale { get; set; }

        public int? AnswerWholeNumber { get; set; }

        public bool? AnswerYesNo { get; set; }

        public decimal? AnswerCurrency { get; set; }

        public string AnswerComment { get; set; }

        /// <summary>
        /// This field is not nullable, so an unset single choice reads as Guid.Empty. The other
        /// typed answers and the multi-option list read as null.
        /// </summary>
        public Guid AnswerSelectedOption { get; set; }

        public List<Guid> AnswerSelectedMultiOption { get; set; }

        public string Name { get; set; }

        public bool IsRequired { get; set; }
    }
}
