/*
 * Returns the messages of one application in a list created empty by the constructor. Each message
 * has a direction, text, a scheduled start time given as a date and as text, its Guid, and an
 * optional link to a survey session.
 */
using ApplicantApp.Constants;
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Message
{
    public class GetMessagesOfApplicationResponseModel : BaseResponseModel
    {
        public List<MessageItemModel> Messages { get; set; }
        public GetMessagesOfApplicationResponseModel()
        {
            Messages = new List<MessageItemModel>();
        }
    }
    /// <summary>
    /// DirectionTypeCode uses the DirectionType enum, so JSON values must match that enum's members
    /// to deserialize.
    /// </summary>
    public class MessageItemModel
    {
        public DirectionType DirectionTypeCode { get; set; }
        public string Message { get; set; }
        public DateTime ScheduledStart { get; set; }
        public string ScheduledStartText { get; set; }
        public Guid MessageId { get; set; }
        /// <summary>
        /// SurveySessionId is a non-nullable Guid, so it always holds a value; IsRelatedToSurvey is
        /// the flag to check before using it.
        /// </summary>
        public bool IsRelatedToSurvey { get; set; }
        public Guid SurveySessionId { get; set; }

    }
}
