// Stand-in for the applicant API server: the offer, evaluation-form and preboarding routes.
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Job;
using ApplicantApp.Services.ApiModels.Profile.Preview;
using ApplicantApp.Services.ApiModels.Timeline;
using ApplicantApp.Services.ApiModels.Timeline.Evaluation;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ApplicantApi.Routes
{
    public static class Evaluation
    {
        const string timeline = "/api/v1/Timeline/";

        public static void Map(WebApplication app, Store store)
        {
            #region Offer

            Api.MapGet(app, store, timeline + "GetApplicationJobOffer", "getApplicationJobOfferRequestModel", (applicant, application, request) =>
                store.JobOffers.TryGetValue(application.Id, out var offer) ? Api.Ok(offer) : Api.Error("Bu başvuru için bir teklif yok."));

            Api.MapGet(app, store, "/api/v1/General/GetLanguageJobCompensation", null, (applicant, application, request) =>
                Api.Ok(new GetLanguageJobCompensationResponseModel { LanguageJobCompensations = store.LanguageJobCompensations }));

            // The premium paid on each of the year's four bonus dates for a start on StartJobDate:
            // in full for a period worked whole, by the days worked for the period it starts in,
            // none (and hidden) for the periods before it.
            Api.MapGet(app, store, "/api/v1/Job/GetBonusAmount", null, (applicant, application, request) =>
            {
                var model = Api.ReadQuery<GetBonusAmountRequestModel>(request, "getBonusAmountRequestModel");
                var offer = store.Applications.Where(a => a.ApplicantId == applicant.Id)
                    .Select(a => store.JobOffers.GetValueOrDefault(a.Id)).FirstOrDefault(o => o != null && o.JobOfferId == model.JobOfferID);
                if (offer == null)
                    return Api.Error("Teklif bulunamadı.");
                var start = model.StartJobDate.Date;
                var periodEnd = new DateTime(start.Year - 1, 12, 30);
                var response = new GetBonusAmountResponseModel();
                foreach (var month in new[] { 1, 6, 9, 12 })
                {
                    var periodStart = periodEnd;
                    periodEnd = new DateTime(start.Year, month, 30);
                    var worked = Math.Clamp((periodEnd - (start > periodStart ? start : periodStart)).Days, 0, (periodEnd - periodStart).Days);
                    response.PremiumByPeriodList.Add(new PremiumByPeriod
                    {
                        PeriodDate = periodEnd,
                        Amount = Math.Round(model.Amount * worked / (periodEnd - periodStart).Days, 2),
                        IsVisible = worked > 0
                    });
                }
                return Api.Ok(response);
            });

            #endregion

            #region Personal information

            Api.MapGet(app, store, timeline + "GetApplicantPersonalInformation", null, (applicant, application, request) =>
            {
                var forms = store.PersonalFormsOf(applicant);
                return Api.Ok(new GetApplicantPersonalInformationResponseModel
                {
                    Name = applicant.Name,
                    Surname = applicant.Surname,
                    UsedName = forms.UsedName,
                    UsedSurname = forms.UsedSurname,
                    Address = forms.Address,
                    MaritalStatus = store.ProfileOf(applicant).MaritalStatus,
                    UsedNameCombinations = Combinations(applicant.Name),
                    UsedSurnameCombinations = Combinations(applicant.Surname)
                });
            });

            Api.MapPost<UpdateApplicantPersonalInformationRequestModel>(app, store, timeline + "UpdateApplicantPersonalInformation", null, (applicant, application, model) =>
            {
                if (string.IsNullOrWhiteSpace(model.Name) || string.IsNullOrWhiteSpace(model.Surname) || string.IsNullOrWhiteSpace(model.Address))
                    return Api.Error("Kullandığın ad, soyad ve adresini doldurmalısın.");
                var forms = store.PersonalFormsOf(applicant);
                forms.UsedName = model.Name;
                forms.UsedSurname = model.Surname;
                forms.Address = model.Address.Trim();
                return Api.Ok(new UpdateApplicantPersonalInformationResponseModel());
            });

            // Saved as sent; an empty name is a removed contact.
            Api.MapGet(app, store, timeline + "GetApplicantEmergencyContact", null, (applicant, application, request) =>
            {
                var contact = store.PersonalFormsOf(applicant).EmergencyContact;
                return Api.Ok(new GetApplicantEmergencyContactResponseModel
                {
                    EmergencyName = contact.EmergencyName,
                    EmergencySurname = contact.EmergencySurname,
                    EmergencyPhoneNumber = contact.EmergencyPhoneNumber,
                    EmergencyPhoneNumberText = string.IsNullOrEmpty(contact.EmergencyPhoneNumber) ? null : (store.PhoneCode(contact.CountryId) + " " + contact.EmergencyPhoneNumber).Trim(),
                    EmergencyRelationLevel = contact.EmergencyRelationLevel,
                    CountryId = contact.CountryId
                });
            });

            Api.MapPost<UpdateApplicantEmergencyContactRequestModel>(app, store, timeline + "UpdateApplicantEmergencyContact", null, (applicant, application, model) =>
            {
                store.PersonalFormsOf(applicant).EmergencyContact = model;
                return Api.Ok(new UpdateApplicantEmergencyContactResponseModel());
            });

            Api.MapGet(app, store, timeline + "GetApplicantSpouse", null, (applicant, application, request) =>
            {
                var spouse = store.PersonalFormsOf(applicant).Spouse;
                return Api.Ok(new GetApplicantSpouseResponseModel
                {
                    SpouseName = spouse.SpouseName,
                    SpouseSurname = spouse.SpouseSurname,
                    IsSpouseWorking = spouse.IsSpouseWorking,
                    IsSpouseWelvetoEmployee = spouse.IsSpouseWelvetoEmployee
                });
            });

            Api.MapPost<UpdateApplicantSpouseRequestModel>(app, store, timeline + "UpdateApplicantSpouse", null, (applicant, application, model) =>
            {
                store.PersonalFormsOf(applicant).Spouse = model;
                return Api.Ok(new UpdateApplicantSpouseResponseModel());
            });

            Api.MapGet(app, store, timeline + "GetApplicantOtherPersonalInformation", null, (applicant, application, request) =>
            {
                var info = store.PersonalFormsOf(applicant).OtherPersonalInformation;
                var bloodGroup = store.BloodGroupTypes.FirstOrDefault(b => b.Value == info.BloodType)?.Text;
                return Api.Ok(new GetApplicantOtherPersonalInformationResponseModel
                {
                    IsRetired = info.IsRetired,
                    HasAnyCriticalIlness = info.HasAnyCriticalIlness,
                    CriticalIlnessDescription = info.CriticalIlnessDescription,
                    BloodType = info.BloodType,
                    BloodGroup = bloodGroup,
                    ConvictedPreviously = info.ConvictedPreviously,
                    HasMandotaryDuty = info.HasMandotaryDuty,
                    IsRetiredText = Answer("Emekli", info.IsRetired),
                    HasAnyCriticalIlnessText = Answer("Kronik ya da ağır hastalık", info.HasAnyCriticalIlness)
                        + (info.HasAnyCriticalIlness == true ? " (" + info.CriticalIlnessDescription + ")" : ""),
                    BloodGroupText = bloodGroup == null ? null : "Kan grubu: " + bloodGroup,
                    ConvictedPreviouslyText = Answer("Hüküm giymiş", info.ConvictedPreviously),
                    HasMandotaryDutyText = Answer("Zorunlu yükümlülük", info.HasMandotaryDuty)
                });
            });

            Api.MapPost<UpdateApplicantOtherPersonalInformationRequestModel>(app, store, timeline + "UpdateApplicantOtherPersonalInformation", null, (applicant, application, model) =>
            {
                store.PersonalFormsOf(applicant).OtherPersonalInformation = model;
                return Api.Ok(new UpdateApplicantOtherPersonalInformationResponseModel());
            });

            Api.MapGet(app, store, "/api/v1/General/GetBloodGroupTypes", null, (applicant, application, request) =>
                Api.Ok(new GetBloodGroupTypesResponseModel { BloodGroupTypes = store.BloodGroupTypes }));

            #endregion

            #region Company contacts

            Api.MapGet(app, store, timeline + "GetApplicantCompanyContacts", "getApplicantCompanyContactsRequestModel", (applicant, application, request) =>
                Api.Ok(new GetApplicantCompanyContactResponseModel { CompanyContactList = Store.Of(store.CompanyContacts, application.Id) }));

            Api.MapGet(app, store, timeline + "GetApplicantCompanyContactDetail", "getApplicantCompanyContactDetailRequestModel", (applicant, application, request) =>
            {
                var id = Api.ReadQuery<GetApplicantCompanyContactDetailRequestModel>(request, "getApplicantCompanyContactDetailRequestModel").CompanyContactId;
                var contact = Store.Of(store.CompanyContacts, application.Id).FirstOrDefault(c => c.Id == id);
                return contact == null ? Api.Error("Kişi bulunamadı.") : Api.Ok(new GetApplicantCompanyContactDetailResponseModel { CompanyContact = contact });
            });

            Api.MapPost<CreateApplicantCompanyContactRequestModel>(app, store, timeline + "CreateApplicantCompanyContact", m => m.ApplicationId, (applicant, application, model) =>
            {
                var contact = new ApplicantCompanyContactItem { Id = Guid.NewGuid(), Name = model.CompanyContactName, Surname = model.CompanyContactSurname, RelationLevel = model.CompanyContactRelationLevel };
                Store.Of(store.CompanyContacts, application.Id).Add(contact);
                return Api.Ok(new CreateApplicantCompanyContactResponseModel { CompanyContactId = contact.Id });
            });

            Api.MapPost<UpdateApplicantCompanyContactRequestModel>(app, store, timeline + "UpdateApplicantCompanyContact", m => m.ApplicationId, (applicant, application, model) =>
            {
                var contact = Store.Of(store.CompanyContacts, application.Id).FirstOrDefault(c => c.Id == model.CompanyContactId);
                if (contact == null)
                    return Api.Error("Kişi bulunamadı.");
                contact.Name = model.CompanyContactName;
                contact.Surname = model.CompanyContactSurname;
                contact.RelationLevel = model.CompanyContactRelationLevel;
                return Api.Ok(new UpdateApplicantCompanyContactResponseModel());
            });

            Api.MapPost<DeleteApplicantCompanyContactRequestModel>(app, store, timeline + "DeleteApplicantCompanyContact", m => m.ApplicationId, (applicant, application, model) =>
                Store.Of(store.CompanyContacts, application.Id).RemoveAll(c => c.Id == model.CompanyContactId) == 0
                    ? Api.Error("Kişi bulunamadı.")
                    : Api.Ok(new DeleteApplicantCompanyContactResponseModel()));

            #endregion

            #region Required documents

            Api.MapGet(app, store, timeline + "GetEvaluationRequiredDocumentList", "getEvaluationRequiredDocumentListRequestModel", (applicant, application, request) =>
                Api.Ok(new GetEvaluationRequiredDocumentListResponseModel
                {
                    RequiredDocuments = Store.Of(store.EvaluationDocuments, application.Id).Select(d => new EvaluationRequiredDocumentItemModel
                    {
                        Id = d.Id, Value = d.Name, Description = d.Description, Title = d.Title, Order = d.Order, IsRequired = d.IsRequired,
                        DocumentId = d.DocumentId ?? Guid.Empty, Have = d.DocumentId != null, FileName = d.FileName
                    }).ToList()
                }));

            Api.MapPost<CreateEvaluationRequiredDocumentRequestModel>(app, store, timeline + "CreateEvaluationRequiredDocument", m => m.ApplicationId, (applicant, application, model) =>
                Upload(Store.Of(store.EvaluationDocuments, application.Id).FirstOrDefault(d => d.Id == model.ApplicationRequiredDocumentId),
                    model.FileName, model.MimeType, model.Base64String) ?? Api.Ok(new CreateEvaluationRequiredDocumentResponseModel()));

            Api.MapPost<DeleteEvaluationRequiredDocumentRequestModel>(app, store, timeline + "DeleteEvaluationRequiredDocument", m => m.ApplicationId, (applicant, application, model) =>
                Remove(Store.Of(store.EvaluationDocuments, application.Id).FirstOrDefault(d => d.DocumentId == model.ApplicationDocumentId))
                    ?? Api.Ok(new DeleteEvaluationRequiredDocumentResponseModel()));

            Api.MapGet(app, store, timeline + "GetPreboardingRequiredDocumentList", "getPreboardingRequiredDocumentListRequestModel", (applicant, application, request) =>
                Api.Ok(new GetPreboardingRequiredDocumentListResponseModel
                {
                    RequiredDocuments = PreboardingOf(store, application).Documents.OrderBy(d => d.Order).Select(d => new ApplicationRequiredDocumentItemModel
                    {
                        Id = d.Id, Value = d.Name, Description = d.Description,
                        DocumentId = d.DocumentId ?? Guid.Empty, Have = d.DocumentId != null, FileName = d.FileName
                    }).ToList()
                }));

            Api.MapPost<CreatePreboardingRequiredDocumentRequestModel>(app, store, timeline + "CreatePreboardingRequiredDocument", m => m.ApplicationId, (applicant, application, model) =>
                Upload(PreboardingOf(store, application).Documents.FirstOrDefault(d => d.Id == model.ApplicationRequiredDocumentId),
                    model.FileName, model.MimeType, model.Base64String) ?? Api.Ok(new CreatePreboardingRequiredDocumentResponseModel()));

            Api.MapPost<DeletePreboardingRequiredDocumentRequestModel>(app, store, timeline + "DeletePreboardingRequiredDocument", m => m.ApplicationId, (applicant, application, model) =>
                Remove(PreboardingOf(store, application).Documents.FirstOrDefault(d => d.Id == model.ApplicationRequiredDocumentId))
                    ?? Api.Ok(new DeletePreboardingRequiredDocumentResponseModel()));

            #endregion

            #region Check and share

            Api.MapPost<ApproveApplicantInformationRequestModel>(app, store, "/api/v1/Applicant/ApproveApplicantInformation", m => m.ApplicationId, (applicant, application, model) =>
                application.ApproveInformation()
                    ? Api.Ok(new ApproveApplicantInformationResponseModel())
                    : Api.Error("Bu başvuruda onaylanacak bilgi yok."));

            #endregion

            #region Preboarding

            Api.MapGet(app, store, timeline + "GetOnBoardingBuddy", "getOnBoardingBuddyRequestModel", (applicant, application, request) =>
            {
                var preboarding = PreboardingOf(store, application);
                return Api.Ok(new GetOnBoardingBuddyResponseModel
                {
                    FullName = preboarding.BuddyFullName,
                    Email = preboarding.BuddyEmail,
                    JobStartDate = preboarding.JobStartDate,
                    JobStartDateText = preboarding.JobStartDateText
                });
            });

            Api.MapGet(app, store, "/api/v1/Applicant/GetApplicantTablePicture", "getApplicantTablePictureRequestModel", (applicant, application, request) =>
            {
                var preboarding = PreboardingOf(store, application);
                return Api.Ok(new GetApplicantTablePictureResponseModel { Base64String = preboarding.TablePicture, MimeType = preboarding.TablePictureMimeType });
            });

            Api.MapGet(app, store, timeline + "GetApplicantBusinessCard", "getApplicantBusinessCardRequestModel", (applicant, application, request) =>
            {
                var card = PreboardingOf(store, application).BusinessCard;
                var code = store.PhoneCode(card.CountryId);
                return Api.Ok(new GetApplicantBusinessCardResponseModel
                {
                    Name = card.Name,
                    Surname = card.Surname,
                    CountryId = card.CountryId ?? Guid.Empty,
                    PhoneCode = code,
                    MobilePhone = card.CellPhone,
                    MobilePhoneText = string.IsNullOrEmpty(card.CellPhone) ? null : (code + " " + card.CellPhone).Trim(),
                    UsePhoneOnBusinessCard = card.UsePhoneOnBusinessCard,
                    UsePhoneOnBusinessCardText = card.UsePhoneOnBusinessCard ? "Kartvizitinde telefon numaran yer alacak." : "Kartvizitinde telefon numaran yer almayacak.",
                    IsBusinessCardApproved = card.IsApproved
                });
            });

            // Saving the card approves it; the phone is kept only when it goes on the card.
            Api.MapPost<UpdateApplicantBusinessCardRequestModel>(app, store, timeline + "UpdateApplicantBusinessCard", m => m.ApplicationId, (applicant, application, model) =>
            {
                var usePhone = model.UsePhoneOnBusinessCard == true;
                if (string.IsNullOrWhiteSpace(model.Name) || string.IsNullOrWhiteSpace(model.Surname)
                    || usePhone && (string.IsNullOrWhiteSpace(model.CellPhone) || store.PhoneCode(model.CountryId) == null))
                    return Api.Error("Kartvizit bilgilerini eksiksiz doldurmalısın.");
                PreboardingOf(store, application).BusinessCard = new BusinessCard
                {
                    Name = model.Name.Trim(),
                    Surname = model.Surname.Trim(),
                    CountryId = usePhone ? model.CountryId : null,
                    CellPhone = usePhone ? model.CellPhone.Trim() : null,
                    UsePhoneOnBusinessCard = usePhone,
                    IsApproved = true
                };
                return Api.Ok(new UpdateApplicantBusinessCardResponseModel());
            });

            #endregion
        }

        static Preboarding PreboardingOf(Store store, JobApplication application)
        {
            if (!store.Preboardings.TryGetValue(application.Id, out var preboarding))
                store.Preboardings[application.Id] = preboarding = new Preboarding();
            return preboarding;
        }

        /// <summary>
        /// The words of a name and the name whole, as written ("AYŞE NUR": Ayşe, Nur, Ayşe Nur).
        /// </summary>
        static string[] Combinations(string name)
        {
            var culture = new System.Globalization.CultureInfo("tr-TR");
            var words = (name ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => culture.TextInfo.ToTitleCase(w.ToLower(culture))).ToList();
            return words.Concat(words.Count > 1 ? new[] { string.Join(" ", words) } : new string[0]).ToArray();
        }

        static string Answer(string question, bool? answer)
        {
            return answer.HasValue ? question + ": " + (answer.Value ? "Evet" : "Hayır") : null;
        }

        /// <summary>
        /// Puts the file in the slot (in place of one there); an error answer when there is no
        /// such slot or no file, else null.
        /// </summary>
        static IResult Upload(RequiredDocument slot, string fileName, string mimeType, string base64)
        {
            if (slot == null || string.IsNullOrEmpty(base64))
                return Api.Error("Belge yüklenemedi.");
            slot.DocumentId = Guid.NewGuid();
            slot.FileName = fileName;
            slot.MimeType = mimeType;
            slot.Base64String = base64;
            return null;
        }

        static IResult Remove(RequiredDocument slot)
        {
            if (slot == null || slot.DocumentId == null)
                return Api.Error("Belge bulunamadı.");
            slot.DocumentId = null;
            slot.FileName = slot.MimeType = slot.Base64String = null;
            return null;
        }
    }
}
