/*
 * Response gathering a full profile preview in one payload. It reuses the item types of the other
 * profile responses: CV documents, work experience and education list items, and deficiency
 * entries. Alongside these it carries basic contact and address data, military status, handicapped
 * data, languages and qualifications. Certifications and handicapped reasons come back here as
 * plain strings rather than structured items.
 */
using System.Collections.Generic;
using ApplicantApp.Services.ApiModels.Profile.Competence;
using ApplicantApp.Services.ApiModels.Profile.Education;
using ApplicantApp.Services.ApiModels.Profile.Experience;
using ApplicantApp.Services.ApiModels.Profile.GeneralInfo;

namespace ApplicantApp.Services.ApiModels.Profile.Preview
{
    public class GetApplicantProfilePreviewResponseModel : BaseResponseModel
    {
        #region Constructors

        public GetApplicantProfilePreviewResponseModel()
        {
            // Eight of the nine list properties start empty here; ApplicantLanguages is not
            // created, so it stays null until assigned.
            Documents = new List<ApplicantDocumentItemModel>();
            ApplicantWorkExperiences = new List<ApplicantWorkExperienceItemModel>();
            ApplicantEducationInfos = new List<ApplicantEducationInfoItemModel>();
            Qualifications = new List<ProfileQualification>();
            Certifications = new List<string>();
            HandicappedReasonList = new List<string>();
            HandicappedOtherReason = new List<string>();
            DeficiencyInfoList = new List<DeficiencyItemModel>();
        }

        #endregion

        #region Properties

        public string Email { get; set; }

        public string MobilePhone { get; set; }

        public string PhoneCode { get; set; }

        public string FullName { get; set; }

        public string ProfilePhoto { get; set; }

        public string DeficiencyInfo { get; set; }

        public string DeficiencyInfoText { get; set; }

        /// <summary>
        /// Gender and MaritalStatus are plain int codes, so unset values read 0.
        /// </summary>
        public int Gender { get; set; }

        public int MaritalStatus { get; set; }

        public LookupItemModel Country { get; set; }

        public LookupItemModel City { get; set; }

        public LookupItemModel District { get; set; }

        public string AddressText { get; set; }

        public bool Handicapped { get; set; }

        public List<ApplicantDocumentItemModel> Documents { get; set; }

        /// <summary>
        /// The military fields match the military status response, without its demobilized text and
        /// delay date.
        /// </summary>
        public int? MilitaryStatus { get; set; }

        public int? MilitaryDelayMonth { get; set; }

        public int? MilitaryDelayYear { get; set; }

        public string MilitaryStatusText { get; set; }

        public List<ApplicantWorkExperienceItemModel> ApplicantWorkExperiences { get; set; }

        public List<ApplicantEducationInfoItemModel> ApplicantEducationInfos { get; set; }

        public List<ApplicantLanguageItemModel> ApplicantLanguages { get; set; }

        public List<DeficiencyItemModel> DeficiencyInfoList { get; set; }

        public List<ProfileQualification> Qualifications { get; set; }

        public List<string> Certifications { get; set; }

        /// <summary>
        /// Reasons are plain strings here, whereas the handicapped response returns them as
        /// LookupItemModel entries.
        /// </summary>
        public List<string> HandicappedReasonList { get; set; }

        public List<string> HandicappedOtherReason { get; set; }

        //% int
        public int HandicappedPercentage { get; set; }

        #endregion
    }

    /// <summary>
    /// Pairs a qualification name with an optional decimal score that is null when no score is
    /// given.
    /// </summary>
    public class ProfileQualification
    {
        #region Constructors

        public ProfileQualification()
        {
        }

        #endregion
        #region Properties

        public string Name { get; set; }
        public decimal? Score { get; set; }

        #endregion
    }
}
