/*
 * Response carrying one work experience entry's detail in an
 * ApplicantWorkExperienceDetailItemModel. Compared with the create request, dates are named
 * StartDate rather than BeginDate, the company alternative is OtherCompany, work type comes back
 * as PicklistItemModel, and sector, country, city and account come back as LookupItemModel.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Experience
{
    public class GetApplicantWorkExperienceDetailResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        /// <summary>
        /// No constructor creates this item, so it stays null until assigned.
        /// </summary>
        public ApplicantWorkExperienceDetailItemModel ApplicantWorkExperience { get; set; }

        #endregion
    }

    public class ApplicantWorkExperienceDetailItemModel
    {
        #region Constructors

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

        #endregion
    }
}
