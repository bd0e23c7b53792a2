/*
 * Response carrying one education record's detail. The wrapper holds a single
 * ApplicantEducationInfoDetailItemModel, which mirrors the create and update request fields but
 * returns level, type and status as PicklistItemModel and the university, section, country and
 * city references as LookupItemModel instead of raw ints and Guids.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Education
{
    public class GetApplicantEducationInfoDetailResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        /// <summary>
        /// No constructor creates this item, so it stays null until assigned.
        /// </summary>
        public ApplicantEducationInfoDetailItemModel ApplicantEducationInfoDetailItemModel { get; set; }

        #endregion
    }

    public class ApplicantEducationInfoDetailItemModel
    {
        #region Constructors

        #endregion

        #region Properties

        public Guid ApplicantEducationId { get; set; }

        public DateTime? BeginDate { get; set; }

        public DateTime? EndDate { get; set; }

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

        #endregion
    }
}
