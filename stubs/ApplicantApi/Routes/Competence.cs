// Stand-in for the applicant API server: the experience, education, language, expertise and certificate routes and their catalogues.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.Services.ApiModels.Profile.Competence;
using ApplicantApp.Services.ApiModels.Profile.Education;
using ApplicantApp.Services.ApiModels.Profile.Experience;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;

namespace ApplicantApi.Routes
{
    public static class Competence
    {
        static readonly CultureInfo Turkish = new CultureInfo("tr-TR");
        const string NotFound = "Kayıt bulunamadı.";

        public static void Map(WebApplication app, Store store)
        {
            #region Catalogues

            app.MapGet("/api/v1/General/GetWorkTypes", () => Api.Ok(new GetWorkTypesResponseModel
            {
                WorkTypes = store.Catalogue("WorkTypes").Select(e => new WorkType { Value = int.Parse(e.Code), Name = e.Name }).ToList()
            }));
            Catalogue(app, store, "GetSectors", "getSectorsRequestModel", "Sectors", (total, page) => new GetSectorsResponseModel
            {
                TotalRecordCount = total,
                Sectors = page.Select(e => new Sector { Id = e.Id, Name = e.Name, Type = int.Parse(e.Code) }).ToList()
            });
            Catalogue(app, store, "GetAccounts", "getAccountsRequestModel", "Companies", (total, page) => new GetAccountsResponseModel
            {
                TotalRecordCount = total,
                Companies = page.Select(e => new Company { Id = e.Id, Name = e.Name }).ToList()
            });
            Catalogue(app, store, "GetSchools", "getSchoolsRequestModel", "Schools", (total, page) => new GetSchoolsResponseModel
            {
                TotalRecordCount = total,
                Schools = page.Select(e => new SchoolItemModel { Id = e.Id, Name = e.Name, Code = e.Code }).ToList()
            });
            Catalogue(app, store, "GetSchoolSection", "getSchoolSectionRequestModel", "SchoolSections", (total, page) => new GetSchoolSectionResponseModel
            {
                TotalRecordCount = total,
                SchoolsSections = page.Select(e => new SchoolSectionItemModel { Id = e.Id, Name = e.Name, Code = e.Code }).ToList()
            });
            Catalogue(app, store, "GetQualifications", "getQualificationsRequestModel", "Qualifications", (total, page) => new GetQualificationsResponseModel
            {
                TotalRecordCount = total,
                Qualifications = page.Select(e => store.Item("Qualifications", e.Id)).ToList()
            });
            Catalogue(app, store, "GetCertifications", "getCertificationsRequestModel", "Certifications", (total, page) => new GetCertificationsResponseModel
            {
                TotalRecordCount = total,
                Certifications = page.Select(e => store.Item("Certifications", e.Id)).ToList()
            });
            Catalogue(app, store, "GetLanguages", "getLanguagesRequestModel", "Languages", (total, page) => new GetLanguagesResponseModel
            {
                TotalRecordCount = total,
                Languages = page.Select(e => new Language { Id = e.Id, Value = e.Name, Code = e.Code }).ToList()
            });
            Catalogue(app, store, "GetLanguageCertifications", "getLanguageCertificationsRequestModel", "LanguageCertifications", (total, page) => new GetLanguageCertificationsResponseModel
            {
                TotalRecordCount = total,
                LanguageCertifications = page.Select(e => store.Item("LanguageCertifications", e.Id)).ToList()
            });

            #endregion

            #region Experience

            Get(app, store, "/api/v1/Experience/GetApplicantWorkExperiences", (request, applicant) => Api.Ok(new GetApplicantWorkExperiencesResponseModel
            {
                ApplicantWorkExperiences = store.WorkExperiences.Where(x => x.ApplicantId == applicant.Id).OrderByDescending(x => x.BeginDate).Select(x => ExperienceItem(store, x)).ToList()
            }));
            Get(app, store, "/api/v1/Experience/GetApplicantWorkExperienceDetail", (request, applicant) =>
            {
                var id = Api.ReadQuery<GetApplicantWorkExperienceDetailRequestModel>(request, "getApplicantWorkExperienceDetailRequestModel").ApplicantWorkExperienceId;
                var experience = store.WorkExperiences.FirstOrDefault(x => x.ApplicantId == applicant.Id && x.ApplicantPreviousCompanyId == id);
                return experience == null ? Api.Error(NotFound) : Api.Ok(new GetApplicantWorkExperienceDetailResponseModel
                {
                    ApplicantWorkExperience = Copy<ApplicantWorkExperienceDetailItemModel>(ExperienceItem(store, experience))
                });
            });
            Post<WorkExperience>(app, store, "/api/v1/Experience/CreateApplicantWorkExperience", (experience, applicant) =>
            {
                experience.ApplicantPreviousCompanyId = Guid.NewGuid();
                experience.ApplicantId = applicant.Id;
                store.WorkExperiences.Add(experience);
                return Api.Ok(new CreateApplicantWorkExperienceResponseModel { ApplicantWorkExperienceId = experience.ApplicantPreviousCompanyId });
            });
            Post<WorkExperience>(app, store, "/api/v1/Experience/UpdateApplicantWorkExperience", (experience, applicant) =>
            {
                experience.ApplicantId = applicant.Id;
                return Replace(store.WorkExperiences, experience, x => x.ApplicantId == applicant.Id && x.ApplicantPreviousCompanyId == experience.ApplicantPreviousCompanyId)
                    ? Api.Ok(new UpdateApplicantWorkExperienceResponseModel()) : Api.Error(NotFound);
            });
            Post<DeleteApplicantWorkExperienceRequestModel>(app, store, "/api/v1/Experience/DeleteApplicantWorkExperience", (model, applicant) =>
                store.WorkExperiences.RemoveAll(x => x.ApplicantId == applicant.Id && x.ApplicantPreviousCompanyId == model.ApplicantPreviousCompanyId) > 0
                    ? Api.Ok(new DeleteApplicantWorkExperienceResponseModel()) : Api.Error(NotFound));

            Get(app, store, "/api/v1/Applicant/GetApplicantNotHavingWorkExperienceStatus", (request, applicant) =>
                Api.Ok(new GetApplicantNotHavingWorkExperienceStatusResponseModel { NotHavingWorkExperience = applicant.NotHavingWorkExperience }));
            Post<UpdateApplicantNotHavingWorkExperienceStatusRequestModel>(app, store, "/api/v1/Applicant/UpdateApplicantNotHavingWorkExperienceStatus", (model, applicant) =>
            {
                applicant.NotHavingWorkExperience = model.NotHavingWorkExperience;
                return Api.Ok(new UpdateApplicantNotHavingWorkExperienceStatusResponseModel());
            });

            #endregion

            #region Education

            Get(app, store, "/api/v1/Education/GetApplicantEducationInfos", (request, applicant) => Api.Ok(new GetApplicantEducationInfosResponseModel
            {
                ApplicantEducationInfos = store.EducationInfos.Where(x => x.ApplicantId == applicant.Id).OrderByDescending(x => x.EducationLevel).Select(x => EducationItem(store, x)).ToList()
            }));
            Get(app, store, "/api/v1/Education/GetApplicantEducationInfoDetail", (request, applicant) =>
            {
                var id = Api.ReadQuery<GetApplicantEducationInfoDetailRequestModel>(request, "getApplicantEducationInfoDetailRequestModel").ApplicantEducationInfoId;
                var education = store.EducationInfos.FirstOrDefault(x => x.ApplicantId == applicant.Id && x.ApplicantEducationInfoId == id);
                return education == null ? Api.Error(NotFound) : Api.Ok(new GetApplicantEducationInfoDetailResponseModel
                {
                    ApplicantEducationInfoDetailItemModel = Copy<ApplicantEducationInfoDetailItemModel>(EducationItem(store, education))
                });
            });
            Post<EducationInfo>(app, store, "/api/v1/Education/CreateApplicantEducationInfo", (education, applicant) =>
            {
                education.ApplicantEducationInfoId = Guid.NewGuid();
                education.ApplicantId = applicant.Id;
                store.EducationInfos.Add(education);
                return Api.Ok(new CreateApplicantEducationInfoResponseModel { ApplicantEducationInfoId = education.ApplicantEducationInfoId });
            });
            Post<EducationInfo>(app, store, "/api/v1/Education/UpdateApplicantEducationInfo", (education, applicant) =>
            {
                education.ApplicantId = applicant.Id;
                return Replace(store.EducationInfos, education, x => x.ApplicantId == applicant.Id && x.ApplicantEducationInfoId == education.ApplicantEducationInfoId)
                    ? Api.Ok(new UpdateApplicantEducationInfoResponseModel()) : Api.Error(NotFound);
            });
            Post<DeleteApplicantEducationInfoRequestModel>(app, store, "/api/v1/Education/DeleteApplicantEducationInfo", (model, applicant) =>
                store.EducationInfos.RemoveAll(x => x.ApplicantId == applicant.Id && x.ApplicantEducationInfoId == model.ApplicantEducationInfoId) > 0
                    ? Api.Ok(new DeleteApplicantEducationInfoResponseModel()) : Api.Error(NotFound));

            #endregion

            #region Languages

            Get(app, store, "/api/v1/Language/GetApplicantLanguageInfos", (request, applicant) => Api.Ok(new GetApplicantLanguageInfosResponseModel
            {
                ApplicantLanguageInfos = store.LanguageInfos.Where(x => x.ApplicantId == applicant.Id).Select(x => LanguageItem(store, x)).ToList()
            }));
            Get(app, store, "/api/v1/Language/GetApplicantLanguageInfoDetail", (request, applicant) =>
            {
                var id = Api.ReadQuery<GetApplicantLanguageInfoDetailRequestModel>(request, "getApplicantLanguageInfoDetailRequestModel").ApplicantLanguageInfoId;
                var language = store.LanguageInfos.FirstOrDefault(x => x.ApplicantId == applicant.Id && x.ApplicantLanguageInfoId == id);
                return language == null ? Api.Error(NotFound) : Api.Ok(new GetApplicantLanguageInfoDetailResponseModel
                {
                    ApplicantLanguageDetailItemModel = Copy<ApplicantLanguageDetailItemModel>(LanguageItem(store, language))
                });
            });
            Post<LanguageInfo>(app, store, "/api/v1/Language/CreateApplicantLanguageInfo", (language, applicant) =>
            {
                language.ApplicantLanguageInfoId = Guid.NewGuid();
                language.ApplicantId = applicant.Id;
                store.LanguageInfos.Add(language);
                return Api.Ok(new CreateApplicantLanguageInfoResponseModel { ApplicantLanguageInfoId = language.ApplicantLanguageInfoId });
            });
            Post<LanguageInfo>(app, store, "/api/v1/Language/UpdateApplicantLanguageInfo", (language, applicant) =>
            {
                language.ApplicantId = applicant.Id;
                return Replace(store.LanguageInfos, language, x => x.ApplicantId == applicant.Id && x.ApplicantLanguageInfoId == language.ApplicantLanguageInfoId)
                    ? Api.Ok(new UpdateApplicantLanguageInfoResponseModel()) : Api.Error(NotFound);
            });
            Post<DeleteApplicantLanguageInfoRequestModel>(app, store, "/api/v1/Language/DeleteApplicantLanguageInfo", (model, applicant) =>
                store.LanguageInfos.RemoveAll(x => x.ApplicantId == applicant.Id && x.ApplicantLanguageInfoId == model.ApplicantLanguageInfoId) > 0
                    ? Api.Ok(new DeleteApplicantLanguageInfoResponseModel()) : Api.Error(NotFound));

            Get(app, store, "/api/v1/Applicant/GetApplicantNotHavingLanguageStatus", (request, applicant) =>
                Api.Ok(new GetApplicantNotHavingLanguageStatusResponseModel { NotHavingLanguage = applicant.NotHavingLanguage }));
            Post<UpdateApplicantNotHavingLanguageStatusRequestModel>(app, store, "/api/v1/Applicant/UpdateApplicantNotHavingLanguageStatus", (model, applicant) =>
            {
                applicant.NotHavingLanguage = model.NotHavingLanguage;
                return Api.Ok(new UpdateApplicantNotHavingLanguageStatusResponseModel());
            });

            #endregion

            #region Expertise and certificates

            Get(app, store, "/api/v1/Language/GetApplicantQualifications", (request, applicant) =>
            {
                var competences = store.CompetencesOf(applicant);
                return Api.Ok(new GetApplicantQualificationsResponseModel
                {
                    ApplicantQualifications = competences.Qualifications
                        .Select(q => new ApplicantQualificationItemModel { Id = q.ID, Name = store.Item("Qualifications", q.ID)?.Value, Score = q.Score }).ToList(),
                    ApplicantOtherQualifications = competences.OtherQualifications.ToList()
                });
            });
            Post<ModifyApplicantQualificationsRequestModel>(app, store, "/api/v1/Language/ModifyApplicantQualifications", (model, applicant) =>
            {
                var competences = store.CompetencesOf(applicant);
                competences.Qualifications = model.ApplicantQualifications ?? new List<QualificationsModel>();
                competences.OtherQualifications = model.ApplicantOtherQualifications ?? new List<string>();
                return Api.Ok(new ModifyApplicantQualificationsResponseModel());
            });
            Get(app, store, "/api/v1/Language/GetApplicantCertifications", (request, applicant) =>
            {
                var competences = store.CompetencesOf(applicant);
                return Api.Ok(new GetApplicantCertificationsResponseModel
                {
                    ApplicantCertifications = competences.Certifications
                        .Select(id => new ApplicantCertificationItemModel { Id = id, Name = store.Item("Certifications", id)?.Value }).ToList(),
                    ApplicantOtherCertifications = competences.OtherCertifications.ToList()
                });
            });
            Post<ModifyApplicantCertificationsRequestModel>(app, store, "/api/v1/Language/ModifyApplicantCertifications", (model, applicant) =>
            {
                var competences = store.CompetencesOf(applicant);
                competences.Certifications = model.ApplicantCertifications ?? new List<Guid>();
                competences.OtherCertifications = model.ApplicantOtherCertifications ?? new List<string>();
                return Api.Ok(new ModifyApplicantCertificationsResponseModel());
            });

            #endregion
        }

        #region Answers

        internal static ApplicantWorkExperienceItemModel ExperienceItem(Store store, WorkExperience x)
        {
            var city = store.Item("Cities", x.CityId);
            var country = store.Item("Countries", x.CountryId);
            return new ApplicantWorkExperienceItemModel
            {
                Id = x.ApplicantPreviousCompanyId, ApplicantPosition = x.ApplicantPosition, Address = x.Address,
                StartDate = x.BeginDate, EndDate = x.EndDate, StillWorking = x.StillWorking,
                Company = x.Company, OtherCompany = x.OtherCompanyName, Account = store.Item("Companies", x.AccountId),
                JobDefinition = x.JobDefinition, ApplicantUnit = x.ApplicantUnit, WorkType = store.Picklist("WorkTypes", x.WorkType),
                Sector = store.Item("Sectors", x.Sector), Country = country, City = city,
                Line1 = x.ApplicantPosition,
                Line2 = Join(" - ", x.Company, x.ApplicantUnit),
                Line3 = MonthYear(x.BeginDate) + " - " + (x.StillWorking == true ? "Devam ediyor" : MonthYear(x.EndDate)),
                Line4 = Join(", ", city?.Value, country?.Value)
            };
        }

        internal static ApplicantEducationInfoItemModel EducationItem(Store store, EducationInfo x)
        {
            var school = store.Item("Schools", x.University);
            var section = store.Item("SchoolSections", x.UniversitySection);
            var level = store.Picklist("EducationLevels", x.EducationLevel);
            var status = store.Picklist("EducationStatus", x.EducationStatus);
            return new ApplicantEducationInfoItemModel
            {
                ApplicantEducationId = x.ApplicantEducationInfoId, BeginDate = x.BeginDate, EndDate = x.EndDate,
                BeginMonth = x.BeginDate?.Month ?? 0, BeginYear = x.BeginDate?.Year.ToString(), EndMonth = x.EndDate?.Month ?? 0, EndYear = x.EndDate?.Year.ToString(),
                SchoolName = x.SchoolName, IsExchangeStudent = x.IsExchangeStudent, HighSchoolName = x.HighSchoolName,
                OtherSchoolName = x.OtherSchoolName, OtherEducationSectionName = x.OtherEducationSectionName,
                EducationLevel = level, University = school, UniversitySection = section,
                Country = store.Item("Countries", x.Country), City = store.Item("Cities", x.City),
                EducationType = store.Picklist("EducationTypes", x.EducationType), EducationStatus = status,
                Line1 = school?.Value ?? x.OtherSchoolName ?? x.HighSchoolName ?? x.SchoolName,
                Line2 = Join(" - ", level?.Text, section?.Value ?? x.OtherEducationSectionName),
                Line3 = Join(", ", status?.Text, MonthYear(x.EndDate))
            };
        }

        static ApplicantLanguageItemModel LanguageItem(Store store, LanguageInfo x)
        {
            var language = store.Item("Languages", x.LanguageId);
            var level = store.Picklist("LanguageLevels", x.GeneralLevel);
            var certification = store.Item("LanguageCertifications", x.CertificationId);
            return new ApplicantLanguageItemModel
            {
                Id = x.ApplicantLanguageInfoId, Language = language, GeneralLevel = level,
                IsAvaliableDocument = x.HasLanguageCertificate, Certification = certification, Score = x.Score, EvaluationDate = x.EvaluationDate,
                Line1 = language?.Value,
                Line2 = level?.Text,
                Line3 = x.HasLanguageCertificate == true ? Join(" - ", certification?.Value, x.Score?.ToString("0.##", Turkish), x.EvaluationDate?.Year.ToString()) : null
            };
        }

        static string MonthYear(DateTime? date)
        {
            return date?.ToString("MMMM yyyy", Turkish);
        }

        static string Join(string separator, params string[] parts)
        {
            return string.Join(separator, parts.Where(p => !string.IsNullOrEmpty(p)));
        }

        /// <summary>
        /// The list item as the detail model of the same fields.
        /// </summary>
        static T Copy<T>(object item)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(item));
        }

        /// <summary>
        /// Puts the entry in place of the applicant's one that matches; false if none does.
        /// </summary>
        static bool Replace<T>(List<T> entries, T entry, Predicate<T> match)
        {
            var index = entries.FindIndex(match);
            if (index < 0)
                return false;
            entries[index] = entry;
            return true;
        }

        #endregion

        #region Requests

        /// <summary>
        /// A paged catalogue: the entries whose name holds SearchKey, page PageNumber (from 0) of
        /// PageCount (0: all).
        /// </summary>
        static void Catalogue(WebApplication app, Store store, string route, string prefix, string catalogue, Func<int, List<LookupEntry>, BaseResponseModel> answer)
        {
            app.MapGet("/api/v1/General/" + route, (HttpRequest request) =>
            {
                var paging = Api.ReadQuery<Paging>(request, prefix);
                var matches = store.Catalogue(catalogue)
                    .Where(e => string.IsNullOrWhiteSpace(paging.SearchKey) || Turkish.CompareInfo.IndexOf(e.Name, paging.SearchKey.Trim(), CompareOptions.IgnoreCase) >= 0).ToList();
                var page = paging.PageCount > 0 ? matches.Skip(paging.PageNumber * paging.PageCount).Take(paging.PageCount).ToList() : matches;
                return Api.Ok(answer(matches.Count, page));
            });
        }

        class Paging
        {
            public int PageCount { get; set; }
            public int PageNumber { get; set; }
            public string SearchKey { get; set; }
        }

        static void Get(WebApplication app, Store store, string route, Func<HttpRequest, Applicant, IResult> answer)
        {
            app.MapGet(route, (HttpRequest request) =>
                Api.CurrentApplicant(request, store) is Applicant applicant ? answer(request, applicant) : Results.Unauthorized());
        }

        static void Post<T>(WebApplication app, Store store, string route, Func<T, Applicant, IResult> answer) where T : new()
        {
            app.MapPost(route, async (HttpRequest request) =>
                Api.CurrentApplicant(request, store) is Applicant applicant ? answer(await Api.ReadJson<T>(request), applicant) : Results.Unauthorized());
        }

        #endregion
    }
}
