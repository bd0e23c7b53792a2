// Stand-in for the applicant API server: the Job routes (adverts, their search and details, cities and work areas for the filter).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Job;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ApplicantApi.Routes
{
    public static class Jobs
    {
        static readonly CultureInfo turkish = new CultureInfo("tr-TR");

        public static void Map(WebApplication app, Store store)
        {
            // Ordinary adverts matching the key (title, organization, sector or description), any of
            // the audiences set, any of the cities and any of the sub work areas; one page of them.
            app.MapGet("/api/v1/Job/GetJobsBySearch", (HttpRequest request) =>
            {
                var model = Api.ReadQuery<GetJobsBySearchRequestModel>(request, "getJobsBySearchRequestModel");
                var cities = IdsOf(model.IsAllCitiesSelected ? null : model.Cities);
                var subWorkAreas = IdsOf(model.SubWorkAreas);
                var ads = store.JobAds.Where(a => !a.IsPrestige && ForAudience(a, model.IsStudent, model.IsNewGraduated, model.IsProfessional)
                    && (string.IsNullOrEmpty(model.SearchKey) || new[] { a.Title, a.Organization, a.Description }.Concat(a.Sectors).Any(t => Contains(t, model.SearchKey)))
                    && (cities.Count == 0 || a.Cities.Any(cities.Contains))
                    && (subWorkAreas.Count == 0 || a.SubWorkAreas.Any(subWorkAreas.Contains))).ToList();
                var page = model.PageCount > 0 ? ads.Skip(model.PageNumber * model.PageCount).Take(model.PageCount) : ads;
                return Api.Ok(new GetJobsBySearchResponseModel
                {
                    TotalRecordCount = ads.Count,
                    Jobs = page.Select(a => new JobItemModel
                    {
                        Id = a.Id,
                        JobId = a.JobId,
                        Organization = a.Organization,
                        Sectors = a.Sectors,
                        WorkType = a.WorkType,
                        WorkingModelType = a.WorkingModelType,
                        Cities = CityNames(store, a)
                    }).ToList()
                });
            });

            app.MapGet("/api/v1/Job/GetPrestigeJob", (HttpRequest request) =>
            {
                var model = Api.ReadQuery<GetPrestigeJobRequestModel>(request, "getPrestigeJobRequestModel");
                return Api.Ok(new GetPrestigeJobResponseModel
                {
                    PrestigeJobs = store.JobAds.Where(a => a.IsPrestige && ForAudience(a, model.IsStudent, model.IsNewGraduated, model.IsProfessional)).Select(a =>
                    {
                        var detail = DetailOf(store, a);
                        return new PrestigeJobItemModel
                        {
                            Id = a.Id,
                            JobId = a.JobId,
                            Title = a.Title,
                            Description = a.Description,
                            ApplicationDeadline = detail.ApplicationDeadline,
                            ApplicationDeadlineText = DeadlineText(detail),
                            PrestigeType = detail.PrestigeType,
                            PrimeJobMobilePictureUri = detail.Picture,
                            PrimeJobVideoUri = detail.VideoUri,
                            JourneyTitle1 = detail.JourneyTitles.ElementAtOrDefault(0),
                            JourneyTitle2 = detail.JourneyTitles.ElementAtOrDefault(1),
                            JourneyTitle3 = detail.JourneyTitles.ElementAtOrDefault(2),
                            JourneyTitle4 = detail.JourneyTitles.ElementAtOrDefault(3),
                            JourneyText1 = detail.JourneyTexts.ElementAtOrDefault(0),
                            JourneyText2 = detail.JourneyTexts.ElementAtOrDefault(1),
                            JourneyText3 = detail.JourneyTexts.ElementAtOrDefault(2),
                            JourneyText4 = detail.JourneyTexts.ElementAtOrDefault(3),
                            ManifesDetails = detail.ManifesDetails,
                            ManifestoModal = detail.ManifestoModal,
                            ManifestoUrl = detail.ManifestoUrl
                        };
                    }).ToList()
                });
            });

            // The detail routes take the advert's Id under the name JobId, as the app sends it.
            app.MapGet("/api/v1/Job/GetJobDetail", (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var ad = store.JobAdById(Api.ReadQuery<GetJobDetailRequestModel>(request, "getJobDetailRequestModel").JobId);
                if (ad == null)
                    return Api.Error(new GetJobDetailResponseModel(), "İlan bulunamadı.");
                var detail = DetailOf(store, ad);
                return Api.Ok(new GetJobDetailResponseModel
                {
                    JobId = ad.JobId,
                    JobAdTitle = ad.Title,
                    VirtualGroup = detail.VirtualGroup,
                    WorkType = ad.WorkType,
                    WorkingModelType = ad.WorkingModelType,
                    Cities = CityNames(store, ad),
                    CitiesModelList = ad.Cities.Select(id => new CityItemModel
                    {
                        Name = store.Lookups["Cities"].FirstOrDefault(c => c.Id == id)?.Name,
                        Latitude = store.CityLocations.GetValueOrDefault(id)?.Latitude,
                        Longitude = store.CityLocations.GetValueOrDefault(id)?.Longitude
                    }).ToList(),
                    DisplayJobADManifestoName = !string.IsNullOrEmpty(detail.ManifestoName),
                    JobADManifestoName = detail.ManifestoName,
                    JobADManifestoDescription = detail.ManifestoDescription,
                    JobAdResponsibleName = detail.ResponsibleName,
                    JobAdResponsiblePosition = detail.ResponsiblePosition,
                    JobAdResponsibleProfilePhoto = detail.ResponsiblePhoto,
                    JobRequirementTitle = detail.RequirementTitle,
                    JobDefinitionList = detail.Requirements,
                    JobQualificationsList = detail.Qualifications.Select(q => new JobQualificationItemModel { QualificationId = q.Id, QualificationName = q.Name }).ToList(),
                    BulletList = detail.Bullets,
                    IsApplied = store.HasApplied(applicant.Id, ad.Id),
                    ApplicationType = detail.ApplicationType,
                    JobAdViewType = detail.JobAdViewType,
                    ManifesDetails = detail.ManifesDetails,
                    ManifesDetailWordToLink = detail.ManifesDetailWordToLink,
                    ManifesTitle = detail.ManifesTitle,
                    ManifestoModal = detail.ManifestoModal,
                    ManifestoUrl = detail.ManifestoUrl
                });
            });

            app.MapGet("/api/v1/Job/GetPrestigeJobDetail", (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var ad = store.JobAdById(Api.ReadQuery<GetPrestigeJobDetailRequestModel>(request, "getPrestigeJobDetailRequestModel").JobId);
                if (ad == null)
                    return Api.Error(new GetPrestigeJobDetailResponseModel(), "İlan bulunamadı.");
                var detail = DetailOf(store, ad);
                return Api.Ok(new GetPrestigeJobDetailResponseModel
                {
                    JobADTitle = ad.Title,
                    JobAdSmallDesciption = ad.Description,
                    LastApplicationDate = detail.ApplicationDeadline,
                    ApplicationDeadlineText = DeadlineText(detail),
                    IsDeactive = detail.IsDeactive,
                    JobADManifestoName = detail.ManifestoName,
                    JobADManifestoDescription = detail.ManifestoDescription,
                    JobADResponsible = detail.ResponsibleName,
                    JobADResponsiblePosition = detail.ResponsiblePosition,
                    JobADResponsibleProfilePhoto = detail.ResponsiblePhoto,
                    IsApplied = store.HasApplied(applicant.Id, ad.Id),
                    ApplicationType = detail.ApplicationType,
                    PrestigeType = detail.PrestigeType,
                    PrimeJobMobilePictureUri = detail.Picture,
                    PrimeJobVideoUri = detail.VideoUri,
                    JourneyTitle1 = detail.JourneyTitles.ElementAtOrDefault(0),
                    JourneyTitle2 = detail.JourneyTitles.ElementAtOrDefault(1),
                    JourneyTitle3 = detail.JourneyTitles.ElementAtOrDefault(2),
                    JourneyTitle4 = detail.JourneyTitles.ElementAtOrDefault(3),
                    JourneyText1 = detail.JourneyTexts.ElementAtOrDefault(0),
                    JourneyText2 = detail.JourneyTexts.ElementAtOrDefault(1),
                    JourneyText3 = detail.JourneyTexts.ElementAtOrDefault(2),
                    JourneyText4 = detail.JourneyTexts.ElementAtOrDefault(3),
                    ManifesDetails = detail.ManifesDetails,
                    ManifesDetailWordToLink = detail.ManifesDetailWordToLink,
                    ManifesTitle = detail.ManifesTitle,
                    ManifestoModal = detail.ManifestoModal,
                    ManifestoUrl = detail.ManifestoUrl,
                    RelatedBlogs = detail.RelatedBlogs
                });
            });

            // All cities (those of a key when one is given, a page when PageCount is set), for the
            // job filter and the profile pages alike; a city appears in the job filter when an
            // advert is in it.
            app.MapGet("/api/v1/General/GetCities", (HttpRequest request) =>
            {
                var model = Api.ReadQuery<GetCitiesRequestModel>(request, "getCitiesRequestModel");
                var cities = store.Lookups["Cities"].Where(c => string.IsNullOrEmpty(model.SearchKey) || Contains(c.Name, model.SearchKey)).ToList();
                var page = model.PageCount > 0 ? cities.Skip(model.PageNumber * model.PageCount).Take(model.PageCount) : cities;
                return Api.Ok(new GetCitiesResponseModel
                {
                    TotalRecordCount = cities.Count,
                    Cities = page.Select(c => new City
                    {
                        Id = c.Id,
                        Name = c.Name,
                        Code = c.Code,
                        CountryId = c.ParentId ?? Guid.Empty,
                        AppearJobFilter = store.JobAds.Any(a => a.Cities.Contains(c.Id))
                    }).ToList()
                });
            });

            // The work areas, each with its sub work areas.
            app.MapGet("/api/v1/General/GetJobWorkAreas", () =>
                Api.Ok(new GetJobWorkAreasResponseModel
                {
                    JobWorkAreas = store.Lookups["WorkAreas"].Select(w => new WorkAreaItemModel
                    {
                        Id = w.Id,
                        Name = w.Name,
                        SubWorkAreas = store.Lookups["SubWorkAreas"].Where(s => s.ParentId == w.Id)
                            .Select(s => new LookupItemModel { Id = s.Id, Value = s.Name, Description = s.Description }).ToList()
                    }).ToList()
                }));
        }

        /// <summary>
        /// With no audience set, every advert; else those for any audience set.
        /// </summary>
        static bool ForAudience(JobAd ad, bool? student, bool? newGraduate, bool? professional)
        {
            if (student != true && newGraduate != true && professional != true)
                return true;
            return student == true && ad.IsStudent || newGraduate == true && ad.IsNewGraduate || professional == true && ad.IsProfessional;
        }

        static HashSet<Guid> IdsOf(string list)
        {
            return new HashSet<Guid>((list ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(id => Guid.Parse(id.Trim())));
        }

        static bool Contains(string text, string key)
        {
            return text != null && turkish.CompareInfo.IndexOf(text, key.Trim(), CompareOptions.IgnoreCase) >= 0;
        }

        static List<string> CityNames(Store store, JobAd ad)
        {
            return ad.Cities.Select(id => store.Lookups["Cities"].FirstOrDefault(c => c.Id == id)?.Name).Where(n => n != null).ToList();
        }

        static JobAdDetail DetailOf(Store store, JobAd ad)
        {
            return store.JobAdDetails.GetValueOrDefault(ad.Id) ?? new JobAdDetail();
        }

        static string DeadlineText(JobAdDetail detail)
        {
            return detail.ApplicationDeadline == null ? null : "Son başvuru tarihi: " + detail.ApplicationDeadline.Value.ToString("dd.MM.yyyy", turkish);
        }
    }
}
