/*
 * Request payload for editing a work experience entry; it repeats the create request's fields and
 * adds the Guid of the entry to change.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Experience
{
    public class UpdateApplicantWorkExperienceRequestModel
    {
        #region Constructors

        #endregion

        #region Properties

        /// <summary>
        /// The entry is named by ApplicantPreviousCompanyId, the same key the delete request uses,
        /// while the detail request and create response use ApplicantWorkExperienceId.
        /// </summary>
        public Guid ApplicantPreviousCompanyId { get; set; }

        public int WorkType { get; set; }

        public Guid? Sector { get; set; }

        public string Company { get; set; }

        public string Address { get; set; }

        public string ApplicantUnit { get; set; }

        public string ApplicantPosition { get; set; }

        public bool? StillWorking { get; set; }

        public DateTime? BeginDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string JobDefinition { get; set; }

        public Guid? CountryId { get; set; }

        public Guid? CityId { get; set; }

        public Guid? AccountId { get; set; }

        public string OtherCompanyName { get; set; }

        #endregion
    }
}
