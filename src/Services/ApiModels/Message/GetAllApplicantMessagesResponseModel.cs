/*
 * Returns every message thread of an applicant, one item per application. The list is created
 * empty so readers need no null check. Each item gives the job name, the HR partner's name,
 * organization and picture, the latest date, an unread count and a stage category code.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Message
{
    public class GetAllApplicantMessagesResponseModel : BaseResponseModel
    {
        public List<ApplicationMessageItemModel> ApplicationMessages { get; set; }
        public GetAllApplicantMessagesResponseModel()
        {
            ApplicationMessages = new List<ApplicationMessageItemModel>();
        }
    }
    /// <summary>
    /// UnReadMessagesCount is given per application, separately from the overall count response.
    /// </summary>
    public class ApplicationMessageItemModel
    {
        public Guid ApplicationId { get; set; }
        public string JobName { get; set; }
        public string HrBusinessPartnerFullName { get; set; }
        public string HrBusinessPartnerOrganization { get; set; }
        public string HrBusinessPartnerPicture { get; set; }
        /// <summary>
        /// The date comes both as a nullable DateTime and as preformatted DateText; a null Date can
        /// still have text.
        /// </summary>
        public DateTime? Date { get; set; }
        public string DateText { get; set; }
        public int UnReadMessagesCount { get; set; }
        public int StageCategory { get; set; }
    }
}
