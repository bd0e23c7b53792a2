// Stand-in for the applicant API server's database: the applicants' work experiences, education,
// foreign languages, expertise and certificates, and the catalogues these pick from.
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Profile.Competence;
using ApplicantApp.Services.ApiModels.Profile.Education;
using ApplicantApp.Services.ApiModels.Profile.Experience;

namespace ApplicantApi
{
    /// <summary>
    /// Catalogues in Lookups: Sectors (Code: the sector type, 1 for a company from Companies, else
    /// typed), WorkTypes, Companies, Schools, SchoolSections, Qualifications, Certifications,
    /// Languages (Code "E" offers a certificate), LanguageCertifications, and the picklists
    /// EducationLevels, EducationTypes, EducationStatus and LanguageLevels (Code: the number the
    /// app sends).
    /// </summary>
    public partial class Store
    {
        public List<WorkExperience> WorkExperiences { get; set; } = new List<WorkExperience>();
        public List<EducationInfo> EducationInfos { get; set; } = new List<EducationInfo>();
        public List<LanguageInfo> LanguageInfos { get; set; } = new List<LanguageInfo>();

        /// <summary>
        /// Expertise and certificates by applicant Id.
        /// </summary>
        public Dictionary<Guid, Competences> Competences { get; set; } = new Dictionary<Guid, Competences>();

        public Competences CompetencesOf(Applicant applicant)
        {
            if (!Competences.TryGetValue(applicant.Id, out var competences))
                Competences[applicant.Id] = competences = new Competences();
            return competences;
        }

        public List<LookupEntry> Catalogue(string name)
        {
            return Lookups.TryGetValue(name, out var entries) ? entries : new List<LookupEntry>();
        }

        /// <summary>
        /// The catalogue's entry as the app's lookup item (Value: the name), or null.
        /// </summary>
        public LookupItemModel Item(string catalogue, Guid? id)
        {
            var entry = Catalogue(catalogue).FirstOrDefault(e => id.HasValue && e.Id == id);
            return entry == null ? null : new LookupItemModel { Id = entry.Id, Value = entry.Name, Description = entry.Description };
        }

        /// <summary>
        /// The picklist's item whose Code is value, or null.
        /// </summary>
        public PicklistItemModel Picklist(string catalogue, int? value)
        {
            var entry = Catalogue(catalogue).FirstOrDefault(e => e.Code == value?.ToString());
            return entry == null ? null : new PicklistItemModel { Value = value.Value, Text = entry.Name };
        }
    }

    public partial class Applicant
    {
        public bool NotHavingWorkExperience { get; set; }
        public bool NotHavingLanguage { get; set; }
    }

    /// <summary>
    /// A work experience as the app saves it; ApplicantPreviousCompanyId is its Id.
    /// </summary>
    public class WorkExperience : UpdateApplicantWorkExperienceRequestModel
    {
        public Guid ApplicantId { get; set; }
    }

    /// <summary>
    /// An education entry as the app saves it; ApplicantEducationInfoId is its Id.
    /// </summary>
    public class EducationInfo : UpdateApplicantEducationInfoRequestModel
    {
        public Guid ApplicantId { get; set; }
    }

    /// <summary>
    /// A foreign language as the app saves it; ApplicantLanguageInfoId is its Id.
    /// </summary>
    public class LanguageInfo : UpdateApplicantLanguageInfoRequestModel
    {
        public Guid ApplicantId { get; set; }
    }

    public class Competences
    {
        /// <summary>
        /// Qualifications (ID, Score 0-5; 0: "Bilmiyorum") and typed ones.
        /// </summary>
        public List<QualificationsModel> Qualifications { get; set; } = new List<QualificationsModel>();
        public List<string> OtherQualifications { get; set; } = new List<string>();
        public List<Guid> Certifications { get; set; } = new List<Guid>();
        public List<string> OtherCertifications { get; set; } = new List<string>();
    }
}
