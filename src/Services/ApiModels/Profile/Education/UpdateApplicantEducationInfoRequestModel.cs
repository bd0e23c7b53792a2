/*
 * Request payload for editing an existing education record; it carries the same fields as the
 * create request, plus a Guid naming the record to change.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Education
{
    public class UpdateApplicantEducationInfoRequestModel
    {
        #region Constructors

        #endregion

        #region Properties

        public Guid ApplicantEducationInfoId { get; set; }

        public DateTime? BeginDate { get; set; }

        public DateTime? EndDate { get; set; }

        public string SchoolName { get; set; }

        public bool IsExchangeStudent { get; set; }

        public string HighSchoolName { get; set; }

        public string OtherSchoolName { get; set; }

        public string OtherEducationSectionName { get; set; }

        /// <summary>
        /// As in the create request, level, type and status are int codes that read 0 when not set.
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
