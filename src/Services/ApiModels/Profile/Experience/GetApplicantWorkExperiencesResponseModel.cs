/*
 * Response listing an applicant's work experience entries. Each ApplicantWorkExperienceItemModel
 * repeats the detail item's fields and adds six plain strings, Line1 through Line6.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Profile.Experience
{
    public class GetApplicantWorkExperiencesResponseModel : BaseResponseModel
    {
        #region Constructors

        public GetApplicantWorkExperiencesResponseModel()
        {
            // The list starts empty, not null, so consumers can iterate it straight away unless a
            // setter assigns null.
            ApplicantWorkExperiences = new List<ApplicantWorkExperienceItemModel>();
        }

        #endregion

        #region Properties

        public List<ApplicantWorkExperienceItemModel> ApplicantWorkExperiences { get; set; }

        #endregion
    }

    public class ApplicantWorkExperienceItemModel
    {
        #region Constructors

        public ApplicantWorkExperienceItemModel()
        {
        }

        #endregion

        #region Properties

        public Guid Id { get; set; }

        public string ApplicantPosition { get; set; }

        public string Address { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string Company { get; set; }

        public string OtherCompany { get; set; }

        public string JobDefinition { get; set; }

        public bool? StillWorking { get; set; }

        public string ApplicantUnit { get; set; }

        public PicklistItemModel WorkType { get; set; }

        public LookupItemModel Sector { get; set; }

        public LookupItemModel Country { get; set; }

        public LookupItemModel City { get; set; }

        public LookupItemModel Account { get; set; }

        /// <summary>
        /// This item has six Line strings where the education list item has five; none is computed
        /// here, so each stays null until set.
        /// </summary>
        public string Line1 { get; set; }

        public string Line2 { get; set; }

        public string Line3 { get; set; }

        public string Line4 { get; set; }

        public string Line5 { get; set; }

        public string Line6 { get; set; }
        #endregion
    }
}
