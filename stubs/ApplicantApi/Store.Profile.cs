// Stand-in for the applicant API server's database: the profile state (general info, CV and
// photo, military status, disability) and what the profile tab and the wizard compute from it.
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.Services.ApiModels.Profile.Competence;
using ApplicantApp.Services.ApiModels.Profile.Education;
using ApplicantApp.Services.ApiModels.Profile.Experience;
using ApplicantApp.Services.ApiModels.Profile.Preview;

namespace ApplicantApi
{
    public partial class Store
    {
        /// <summary>
        /// Each applicant's profile, by applicant Id; one not listed starts empty.
        /// </summary>
        public Dictionary<Guid, ApplicantProfile> Profiles { get; set; } = new Dictionary<Guid, ApplicantProfile>();

        public ApplicantProfile ProfileOf(Applicant applicant)
        {
            if (!Profiles.TryGetValue(applicant.Id, out var profile))
                Profiles[applicant.Id] = profile = new ApplicantProfile();
            return profile;
        }

        /// <summary>
        /// The catalogue's entry of that Id, or null.
        /// </summary>
        public LookupEntry Lookup(string catalogue, Guid? id)
        {
            return Catalogue(catalogue).FirstOrDefault(e => id != null && e.Id == id);
        }

        #region Stages

        /// <summary>
        /// The wizard's stages 1-4 (experience, education, competence, general info), each with
        /// whether it is complete.
        /// </summary>
        public List<StageStatusItemModel> StagesOf(Applicant applicant)
        {
            return new List<StageStatusItemModel>
            {
                new StageStatusItemModel { Stage = 1, IsCompleted = HasExperienceStage(applicant) },
                new StageStatusItemModel { Stage = 2, IsCompleted = HasEducationStage(applicant) },
                new StageStatusItemModel { Stage = 3, IsCompleted = HasCompetenceStage(applicant) },
                new StageStatusItemModel { Stage = 4, IsCompleted = HasGeneralInfoStage(applicant) }
            };
        }

        /// <summary>
        /// The stages not complete, with the wizard tab's name.
        /// </summary>
        public List<DeficiencyItemModel> DeficienciesOf(Applicant applicant)
        {
            var names = new[] { "Deneyim", "Eğitim", "Yetkinlikler", "Genel Bilgiler" };
            return StagesOf(applicant).Where(s => !s.IsCompleted)
                .Select(s => new DeficiencyItemModel { Stage = s.Stage, Text = names[s.Stage - 1] }).ToList();
        }

        /// <summary>
        /// 25 for each complete stage.
        /// </summary>
        public int CompletedRatioOf(Applicant applicant)
        {
            return StagesOf(applicant).Count(s => s.IsCompleted) * 25;
        }

        // The experience, education and competence sections are kept by the Competence routes
        // (Store.Competence.cs); these read their state.
        bool HasExperienceStage(Applicant applicant) =>
            applicant.NotHavingWorkExperience || WorkExperiences.Any(x => x.ApplicantId == applicant.Id);

        bool HasEducationStage(Applicant applicant) => EducationInfos.Any(x => x.ApplicantId == applicant.Id);

        bool HasCompetenceStage(Applicant applicant)
        {
            var competences = CompetencesOf(applicant);
            return (applicant.NotHavingLanguage || LanguageInfos.Any(x => x.ApplicantId == applicant.Id))
                && (competences.Qualifications.Any() || competences.OtherQualifications.Any());
        }

        /// <summary>
        /// The preview's experience, education and competence sections, in the preview's lines.
        /// </summary>
        public void FillPreviewSections(Applicant applicant, GetApplicantProfilePreviewResponseModel preview)
        {
            // Line1-Line4 as the profile lists fill them, which the application's CV body reads; the
            // preview also reads an experience's Line5 and Line6, and an education's school as Line4.
            preview.ApplicantWorkExperiences = WorkExperiences.Where(x => x.ApplicantId == applicant.Id).Select(x =>
            {
                var item = Routes.Competence.ExperienceItem(this, x);
                item.Line5 = Item("Companies", x.AccountId)?.Value ?? x.OtherCompanyName ?? x.Company;
                item.Line6 = x.BeginDate?.Year + " - " + (x.StillWorking == true ? "Devam ediyor" : x.EndDate?.Year.ToString());
                return item;
            }).ToList();
            preview.ApplicantEducationInfos = EducationInfos.Where(x => x.ApplicantId == applicant.Id).Select(x =>
            {
                var item = Routes.Competence.EducationItem(this, x);
                item.Line4 = item.Line1;
                return item;
            }).ToList();
            preview.ApplicantLanguages = LanguageInfos.Where(x => x.ApplicantId == applicant.Id).Select(x => new ApplicantLanguageItemModel
            {
                Line1 = Item("Languages", x.LanguageId)?.Value,
                Line2 = Picklist("LanguageLevels", x.GeneralLevel)?.Text
            }).ToList();
            var competences = CompetencesOf(applicant);
            preview.Qualifications = competences.Qualifications.Select(q => new ProfileQualification { Name = Item("Qualifications", q.ID)?.Value, Score = q.Score })
                .Concat(competences.OtherQualifications.Select(q => new ProfileQualification { Name = q })).ToList();
            preview.Certifications = competences.Certifications.Select(c => Item("Certifications", c)?.Value)
                .Concat(competences.OtherCertifications).ToList();
        }

        bool HasGeneralInfoStage(Applicant applicant)
        {
            var profile = ProfileOf(applicant);
            return !string.IsNullOrEmpty(profile.MobilePhone) && profile.CityId != null && profile.DistrictId != null;
        }

        #endregion
    }

    public class ApplicantProfile
    {
        /// <summary>
        /// ApplicantGender: 50178 male, 50179 female.
        /// </summary>
        public int Gender { get; set; }
        /// <summary>
        /// MaritalStatus: 50264 single, 50266 married.
        /// </summary>
        public int MaritalStatus { get; set; }
        public string MobilePhone { get; set; }
        /// <summary>
        /// The country whose phone code goes with the mobile number (Lookups "Countries", whose
        /// Description is the phone code).
        /// </summary>
        public Guid? PhoneCountryId { get; set; }
        public Guid? CityId { get; set; }
        public Guid? DistrictId { get; set; }
        public DateTime LastUpdatedDate { get; set; } = DateTime.Now;
        /// <summary>
        /// The CV is published (the profile tab's switch).
        /// </summary>
        public bool CVIsActive { get; set; }
        /// <summary>
        /// Base64 of the profile photo; null none.
        /// </summary>
        public string Photo { get; set; }
        public List<CVDocument> Documents { get; set; } = new List<CVDocument>();
        /// <summary>
        /// MilitaryStatus: 50268 exempted, 50269 delayed (until the month and year), 50270 done.
        /// </summary>
        public int? MilitaryStatus { get; set; }
        public int? MilitaryDelayMonth { get; set; }
        public int? MilitaryDelayYear { get; set; }
        /// <summary>
        /// The applicant has declared a disability: the reasons (Lookups "HandicappedReasons"),
        /// the typed reasons and the percent.
        /// </summary>
        public bool Handicapped { get; set; }
        public List<Guid> HandicappedReasons { get; set; } = new List<Guid>();
        public List<string> HandicappedOtherReasons { get; set; } = new List<string>();
        public int? HandicappedPercent { get; set; }
    }

    public class CVDocument
    {
        public Guid Id { get; set; }
        public string FileName { get; set; }
        public string MimeType { get; set; }
        public string Base64 { get; set; }
    }
}
