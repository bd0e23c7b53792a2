// Stand-in for the applicant API server: the profile tab's and the profile wizard's routes (dashboard, CV, basic info, military status, disability, preview).
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.Services.ApiModels.Profile.GeneralInfo;
using ApplicantApp.Services.ApiModels.Profile.Preview;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ApplicantApi.Routes
{
    public static class Profile
    {
        public static void Map(WebApplication app, Store store)
        {
            #region Lookups

            app.MapGet("/api/v1/General/GetCountries", (HttpRequest request) =>
            {
                var model = Api.ReadQuery<GetCountriesRequestModel>(request, "getCountriesRequestModel");
                var countries = Search("Countries", model.SearchKey);
                return Api.Ok(new GetCountriesResponseModel
                {
                    TotalRecordCount = countries.Count,
                    Countries = Page(countries, model.PageNumber, model.PageCount)
                        .Select(c => new Country { Id = c.Id, Name = c.Name, Code = c.Code, PhoneCode = c.Description }).ToList()
                });
            });

            // Every district with its city; the app picks the city's own.
            app.MapGet("/api/v1/General/GetDistricts", (HttpRequest request) =>
            {
                var model = Api.ReadQuery<GetDistrictsRequestModel>(request, "getDistrictsRequestModel");
                var districts = Search("Districts", null);
                return Api.Ok(new GetDistrictsResponseModel
                {
                    TotalRecordCount = districts.Count,
                    Districts = Page(districts, model.PageNumber, model.PageCount)
                        .Select(d => new DistrictItemModel { Id = d.Id, Name = d.Name, Code = d.Code, CityId = d.ParentId ?? Guid.Empty }).ToList()
                });
            });

            app.MapGet("/api/v1/General/GetHandicappedReasons", () =>
                Api.Ok(new GetHandicappedReasonsResponseModel { HandicappedReasons = Search("HandicappedReasons", null).Select(Item).ToList() }));

            #endregion

            #region Profile tab

            Get(app, store, "GetApplicantDashboardProfile", (applicant, profile, request) => Api.Ok(new GetApplicantDashboardProfileResponseModel
            {
                ProfilePhoto = profile.Photo,
                FirstName = applicant.Name,
                LastName = applicant.Surname,
                FullName = applicant.Name + " " + applicant.Surname,
                LastUpdatedDate = profile.LastUpdatedDate,
                LastUpdatedText = "Son güncelleme: " + profile.LastUpdatedDate.ToString("dd.MM.yyyy"),
                CompletedRatio = store.CompletedRatioOf(applicant),
                DeficiencyInfoList = store.DeficienciesOf(applicant)
            }));

            Get(app, store, "GetApplicantCVStatus", (applicant, profile, request) =>
                Api.Ok(new GetApplicantCVStatusResponseModel { IsActive = profile.CVIsActive }));

            Post<UpdateApplicantCVStatusRequestModel>(app, store, "UpdateApplicantCVStatus", (profile, model) =>
            {
                profile.CVIsActive = model.IsActive;
                return new UpdateApplicantCVStatusResponseModel();
            });

            #endregion

            #region Wizard

            Get(app, store, "GetStagesCompletedStatus", (applicant, profile, request) =>
                Api.Ok(new GetStagesCompletedStatusResponseModel { StageStatus = store.StagesOf(applicant) }));

            Get(app, store, "GetApplicantDeficiencyInfo", (applicant, profile, request) => Api.Ok(new GetApplicantDeficiencyInfoResponseModel
            {
                CompletedRatio = store.CompletedRatioOf(applicant),
                HasHandicappedReasons = profile.HandicappedReasons.Any() || profile.HandicappedOtherReasons.Any(),
                DeficiencyList = store.DeficienciesOf(applicant)
            }));

            Get(app, store, "GetApplicantBasicProfileInfos", (applicant, profile, request) => Api.Ok(new GetApplicantBasicProfileInfosResponseModel
            {
                Email = applicant.Email,
                MobilePhone = profile.MobilePhone,
                PhoneCode = store.Lookup("Countries", profile.PhoneCountryId)?.Description,
                Gender = profile.Gender,
                HasProfilePhoto = !string.IsNullOrEmpty(profile.Photo),
                Handicapped = profile.Handicapped,
                Country = Item(store.Lookup("Countries", profile.PhoneCountryId)),
                City = Item(store.Lookup("Cities", profile.CityId)),
                District = Item(store.Lookup("Districts", profile.DistrictId))
            }));

            Post<UpdateApplicantBasicProfileInfoRequestModel>(app, store, "UpdateApplicantBasicProfileInfo", (profile, model) =>
            {
                profile.MobilePhone = model.MobilePhone;
                profile.PhoneCountryId = NullIfEmpty(model.CountryId);
                profile.CityId = NullIfEmpty(model.CityId);
                profile.DistrictId = NullIfEmpty(model.DistrictId);
                return new UpdateApplicantBasicProfileInfoResponseModel();
            });

            Post<UploadApplicantProfilePhotoRequestModel>(app, store, "UploadApplicantProfilePhoto", (profile, model) =>
            {
                profile.Photo = model.EntityImageBase64;
                return new UploadApplicantProfilePhotoResponseModel();
            });

            Post<BaseResponseModel>(app, store, "DeleteApplicantProfilePhoto", (profile, model) =>
            {
                profile.Photo = null;
                return new DeleteApplicantProfilePhotoResponseModel();
            });

            Get(app, store, "GetApplicantCV", (applicant, profile, request) =>
                Api.Ok(new GetApplicantCVResponseModel { Documents = Documents(profile, request) }));

            // One CV an applicant: a new upload replaces the old.
            Post<UploadApplicantCVRequestModel>(app, store, "UploadApplicantCV", (profile, model) =>
            {
                var document = new CVDocument { Id = Guid.NewGuid(), FileName = model.FileName, MimeType = model.MimeType, Base64 = model.Base64String };
                profile.Documents = new List<CVDocument> { document };
                return new UploadApplicantCVResponseModel { AnnotationId = document.Id };
            });

            Post<DeleteApplicantCVRequestModel>(app, store, "DeleteApplicantCV", (profile, model) =>
            {
                profile.Documents.RemoveAll(d => d.Id == model.AnnotationId);
                return new DeleteApplicantCVResponseModel();
            });

            // The CV's file, where the documents' Url points.
            app.MapGet("/documents/{id}/{name}", (Guid id) =>
            {
                var document = store.Profiles.Values.SelectMany(p => p.Documents).FirstOrDefault(d => d.Id == id);
                return document == null ? Results.NotFound() : Results.File(Convert.FromBase64String(document.Base64), document.MimeType);
            });

            Get(app, store, "GetApplicantMilitaryStatus", (applicant, profile, request) => Api.Ok(new GetApplicantMilitaryStatusResponseModel
            {
                MilitaryStatus = profile.MilitaryStatus,
                MilitaryDelayMonth = profile.MilitaryDelayMonth,
                MilitaryDelayYear = profile.MilitaryDelayYear,
                MilitaryStatusText = MilitaryStatusText(profile),
                MilitaryDelayDate = profile.MilitaryDelayYear == null ? null : new DateTime(profile.MilitaryDelayYear.Value, profile.MilitaryDelayMonth ?? 1, 1)
            }));

            Post<UpdateApplicantMilitaryStatusRequestModel>(app, store, "UpdateApplicantMilitaryStatus", (profile, model) =>
            {
                bool delayed = model.MilitaryStatus == (int)MilitaryStatus.Delayed;
                profile.MilitaryStatus = model.MilitaryStatus;
                profile.MilitaryDelayMonth = delayed ? model.MilitaryDelayMonth : null;
                profile.MilitaryDelayYear = delayed ? model.MilitaryDelayYear : null;
                return new UpdateApplicantMilitaryStatusResponseModel();
            });

            Get(app, store, "GetApplicantHandicapped", (applicant, profile, request) => Api.Ok(new GetApplicantHandicappedResponseModel
            {
                HandicappedReasonList = profile.HandicappedReasons.Select(id => Item(store.Lookup("HandicappedReasons", id))).Where(i => i != null).ToList(),
                HandicappedOtherReason = new List<string>(profile.HandicappedOtherReasons),
                HandicappedPercentage = profile.HandicappedPercent ?? 0
            }));

            Post<ModifyApplicantHandicappedRequestModel>(app, store, "ModifyApplicantHandicapped", (profile, model) =>
            {
                profile.HandicappedReasons = model.HandicappedReasonList ?? new List<Guid>();
                profile.HandicappedOtherReasons = model.HandicappedOtherReasonList ?? new List<string>();
                profile.HandicappedPercent = model.HandicappedPercent;
                return new ModifyApplicantHandicappedResponseModel();
            });

            Get(app, store, "GetApplicantProfilePreview", (applicant, profile, request) =>
            {
                var city = store.Lookup("Cities", profile.CityId);
                var district = store.Lookup("Districts", profile.DistrictId);
                var preview = new GetApplicantProfilePreviewResponseModel
                {
                    FullName = applicant.Name + " " + applicant.Surname,
                    Email = applicant.Email,
                    MobilePhone = profile.MobilePhone,
                    PhoneCode = store.Lookup("Countries", profile.PhoneCountryId)?.Description,
                    ProfilePhoto = profile.Photo,
                    Gender = profile.Gender,
                    MaritalStatus = profile.MaritalStatus,
                    City = Item(city),
                    District = Item(district),
                    AddressText = string.Join(" / ", new[] { district?.Name, city?.Name }.Where(n => n != null)),
                    Documents = Documents(profile, request),
                    MilitaryStatus = profile.MilitaryStatus,
                    MilitaryDelayMonth = profile.MilitaryDelayMonth,
                    MilitaryDelayYear = profile.MilitaryDelayYear,
                    MilitaryStatusText = MilitaryStatusText(profile),
                    Handicapped = profile.Handicapped,
                    HandicappedReasonList = profile.HandicappedReasons.Select(id => store.Lookup("HandicappedReasons", id)?.Name).Where(n => n != null).ToList(),
                    HandicappedOtherReason = new List<string>(profile.HandicappedOtherReasons),
                    HandicappedPercentage = profile.HandicappedPercent ?? 0,
                    DeficiencyInfoList = store.DeficienciesOf(applicant)
                };
                store.FillPreviewSections(applicant, preview);
                return Api.Ok(preview);
            });

            #endregion

            List<LookupEntry> Search(string catalogue, string key)
            {
                return store.Catalogue(catalogue).Where(e => string.IsNullOrEmpty(key) || e.Name.Contains(key.Trim(), StringComparison.CurrentCultureIgnoreCase)).ToList();
            }
        }

        #region Helpers

        /// <summary>
        /// An Applicant GET route for the signed-in applicant.
        /// </summary>
        static void Get(WebApplication app, Store store, string name, Func<Applicant, ApplicantProfile, HttpRequest, IResult> answer)
        {
            app.MapGet("/api/v1/Applicant/" + name, (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                return applicant == null ? Results.Unauthorized() : answer(applicant, store.ProfileOf(applicant), request);
            });
        }

        /// <summary>
        /// An Applicant POST route that changes the signed-in applicant's profile; it dates the
        /// profile's last update.
        /// </summary>
        static void Post<T>(WebApplication app, Store store, string name, Func<ApplicantProfile, T, BaseResponseModel> change) where T : new()
        {
            app.MapPost("/api/v1/Applicant/" + name, async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var profile = store.ProfileOf(applicant);
                var result = change(profile, await Api.ReadJson<T>(request));
                profile.LastUpdatedDate = DateTime.Now;
                return Api.Ok(result);
            });
        }

        /// <summary>
        /// Page number from 0; a page count of 0 gives all.
        /// </summary>
        static IEnumerable<LookupEntry> Page(List<LookupEntry> entries, int pageNumber, int pageCount)
        {
            return pageCount > 0 ? entries.Skip(pageNumber * pageCount).Take(pageCount) : entries;
        }

        static LookupItemModel Item(LookupEntry entry)
        {
            return entry == null ? null : new LookupItemModel { Id = entry.Id, Value = entry.Name, Description = entry.Description };
        }

        static Guid? NullIfEmpty(Guid? id)
        {
            return id == Guid.Empty ? null : id;
        }

        static List<ApplicantDocumentItemModel> Documents(ApplicantProfile profile, HttpRequest request)
        {
            return profile.Documents.Select(d => new ApplicantDocumentItemModel
            {
                Id = d.Id,
                DocumentName = d.FileName,
                MimeType = d.MimeType,
                Url = $"{request.Scheme}://{request.Host}/documents/{d.Id}/{Uri.EscapeDataString(d.FileName ?? "cv.pdf")}"
            }).ToList();
        }

        /// <summary>
        /// Muaf, Yapıldı, or Tecilli with its end (month/year).
        /// </summary>
        static string MilitaryStatusText(ApplicantProfile profile)
        {
            switch (profile.MilitaryStatus)
            {
                case (int)MilitaryStatus.Exempted: return "Muaf";
                case (int)MilitaryStatus.Demobilized: return "Yapıldı";
                case (int)MilitaryStatus.Delayed: return $"Tecilli ({profile.MilitaryDelayMonth:00}/{profile.MilitaryDelayYear})";
                default: return null;
            }
        }

        #endregion
    }
}
