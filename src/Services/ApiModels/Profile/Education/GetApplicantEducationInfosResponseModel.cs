/*
 * Response listing an applicant's education records. Each ApplicantEducationInfoItemModel repeats
 * the detail item's fields and adds begin and end parts, with month as int and year as string,
 * plus five plain strings Line1 through Line5.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Profile.Education
{
    public class GetApplicantEducationInfosResponseModel : BaseResponseModel
    {
        #region Constructors

        public GetApplicantEducationInfosResponseModel()
        {
            // The list starts empty, not null, so consumers can iterate it straight away unless a
            // setter assigns null.
            ApplicantEducationInfos = new List<ApplicantEducationInfoItemModel>();
        }

        #endregion

        #region Properties

        public List<ApplicantEducationInfoItemModel> ApplicantEducationInfos { get; set; }

        #endregion
    }

    public class ApplicantEducationInfoItemModel
    {
        #region Constructors

        #endregion

        #region Properties

        public Guid ApplicantEducationId { get; set; }

        public DateTime? BeginDate { get; set; }

        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Months are ints and years are strings, so an unset month reads 0 while an unset year
        /// reads null; these sit beside the nullable BeginDate and EndDate rather than replacing
        /// them.
        /// </summary>
        public int BeginMonth { get; set; }

        public string BeginYear { get; set; }

        public int EndMonth { get; set; }

        public string EndYear { get; set; }

        public string SchoolName { get; set; }

        public bool IsExchangeStudent { get; set; }

        public string HighSchoolName { get; set; }

        public string OtherSchoolName { get; set; }    

        public string OtherEducationSectionName { get; set; }  

        public PicklistItemModel EducationLevel { get; set; }

        public LookupItemModel University { get; set; }

        public LookupItemModel UniversitySection { get; set; }

        public LookupItemModel Country { get; set; }

        public LookupItemModel City { get; set; }

        public PicklistItemModel EducationType { get; set; }

        public PicklistItemModel EducationStatus { get; set; }

        /// <summary>
        /// Nothing here fills the Line strings, so each stays null until set.
        /// </summary>
        public string Line1 { get; set; }

        public string Line2 { get; set; }

        public string Line3 { get; set; }

        public string Line4 { get; set; }

        public string Line5 { get; set; }

        #endregion

    }
}
