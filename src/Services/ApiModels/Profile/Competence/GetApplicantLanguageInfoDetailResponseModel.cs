/*
 * Returns one language record wrapped in a single property. It is not initialized, so it stays
 * null when the payload leaves it out.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
   public class GetApplicantLanguageInfoDetailResponseModel : BaseResponseModel
   {
        public ApplicantLanguageDetailItemModel ApplicantLanguageDetailItemModel { get; set; }
    }

    /// <summary>
    /// Holds a language, a general level picklist item, an optional certification, a nullable score
    /// and date, and a nullable document flag. The nullable fields can stay null when no
    /// certificate applies.
    /// </summary>
    public class ApplicantLanguageDetailItemModel
    {
        public Guid Id { get; set; }
        public PicklistItemModel GeneralLevel { get; set; }
        public bool? IsAvaliableDocument { get; set; }
        public LookupItemModel Certification { get; set; }
        public decimal? Score { get; set; }
        public DateTime? EvaluationDate { get; set; }
        public LookupItemModel Language { get; set; }


    }
}
