/*
 * Returns the applicant's language records in a list created empty by the constructor. Each item
 * has the same fields as the detail model plus three display strings, Line1 to Line3, supplied
 * ready to show.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
    public class GetApplicantLanguageInfosResponseModel : BaseResponseModel
    {
        public List<ApplicantLanguageItemModel> ApplicantLanguageInfos { get; set; }
        public GetApplicantLanguageInfosResponseModel()
        {
            ApplicantLanguageInfos = new List<ApplicantLanguageItemModel>();
        }
    }

    /// <summary>
    /// Score and EvaluationDate are nullable, so an entry without a certification can leave both
    /// empty.
    /// </summary>
    public class ApplicantLanguageItemModel
    {
        public Guid Id { get; set; }
        public PicklistItemModel GeneralLevel { get; set; }
        public bool? IsAvaliableDocument { get; set; }
        public LookupItemModel Certification { get; set; }
        public decimal? Score { get; set; }
        public DateTime? EvaluationDate { get; set; }
        public LookupItemModel Language { get; set; }
        /// <summary>
        /// Line1, Line2 and Line3 are plain text lines; the model does not build them from the
        /// other fields.
        /// </summary>
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        
    }
}
