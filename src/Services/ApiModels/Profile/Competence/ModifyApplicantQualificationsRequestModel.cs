/*
 * Sends the qualification scores, the free-text other qualifications, an application Guid and an
 * optional job Guid. The constructor creates both lists empty, so a caller that adds nothing sends
 * empty arrays rather than null.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
    public class ModifyApplicantQualificationsRequestModel
    {
        public ModifyApplicantQualificationsRequestModel()
        {
            ApplicantQualifications=new List<QualificationsModel>();
            ApplicantOtherQualifications = new List<string>();
        }
        public List<QualificationsModel> ApplicantQualifications { get; set; }
        public List<string> ApplicantOtherQualifications { get; set; }
        public Guid ApplicationID { get; set; }
        /// <summary>
        /// JobID is nullable and can be left unset, while ApplicationID is always sent.
        /// </summary>
        public Guid? JobID { get; set; }
    }

    public class QualificationsModel
    {
        public Guid ID { get; set; }
        /// <summary>
        /// Score is an int; casting a decimal score from the read model truncates, so 3.7 becomes
        /// 3.
        /// </summary>
        public int Score { get; set; }
    }
}
