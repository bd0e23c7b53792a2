/*
 * Request payload for adding an education record; the dates and Guid references are nullable and
 * may be omitted, and the school names are free text.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Education
{
    public class CreateApplicantEducationInfoRequestModel
    {
        #region Constructors

        #endregion

        #region Properties

        public DateTime? BeginDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string SchoolName { get; set; }

        public bool IsExchangeStudent { get; set; }

        public string HighSchoolName { get; set; }

        public string OtherSchoolName { get; set; }

        public string OtherEducationSectionName { get; set; }

        /// <summary>
        /// Level, type and status go as plain int codes, so an unset one arrives as 0 rather than
        /// null.
        /// </summary>
        public int EducationLevel { get; set; }

        public Guid? University { get; set; }

        public Guid? UniversitySection { get; set; }

        public Guid? Country { get; set; }

        public Guid? City { get; set; }

        public int EducationType { get; set; }

        public int EducationStatus { get; set; }

        #endregion
    }
}
