/*
 * Request payload for adding a language record: a required LanguageId plus certification,
 * certificate flag, score, level and evaluation date, each nullable so it may be left out.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
    public class CreateApplicantLanguageInfoRequestModel
    {
        #region Constructors

        #endregion

        #region Properties

        public Guid LanguageId { get; set; }

        public Guid? CertificationId { get; set; }

        public bool? HasLanguageCertificate { get; set; }

        public decimal? Score { get; set; }

        public int? GeneralLevel { get; set; }

        public DateTime? EvaluationDate { get; set; }

        #endregion
    }
}
