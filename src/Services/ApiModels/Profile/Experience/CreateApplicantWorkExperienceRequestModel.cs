/*
 * Request payload for adding a work experience entry; WorkType is a plain int code, while the
 * sector, country, city and account references are nullable Guids that may be omitted.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Experience
{
    public class CreateApplicantWorkExperienceRequestModel
    {
        #region Constructors

        #endregion

        #region Properties

        public int WorkType { get; set; }

        public Guid? Sector { get; set; }

        public string Company { get; set; }

        public string Address { get; set; }

        public string ApplicantUnit { get; set; }

        public string ApplicantPosition { get; set; }

        /// <summary>
        /// StillWorking is a nullable bool, so it may be true, false or left unset.
        /// </summary>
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
