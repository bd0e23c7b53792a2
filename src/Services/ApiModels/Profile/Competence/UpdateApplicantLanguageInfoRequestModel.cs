/*
 * Sends one updated language record: which record, the language, and optional certification,
 * certificate flag, score, level and evaluation date. Level is sent as a nullable int code, not as
 * the picklist item the read models return.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
    public class UpdateApplicantLanguageInfoRequestModel
    {
        /// <summary>
        /// This identifies the record being changed, while LanguageId sets which language it holds.
        /// </summary>
        public Guid ApplicantLanguageInfoId { get; set; }
        public Guid LanguageId { get; set; }
        public Guid? CertificationId { get; set; }
        public bool? HasLanguageCertificate { get; set; }
        public decimal? Score { get; set; }
        public int? GeneralLevel { get; set; }
        public DateTime? EvaluationDate { get; set; }
    }
}
