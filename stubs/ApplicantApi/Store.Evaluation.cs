// Stand-in for the applicant API server's database: the offer, evaluation-form and preboarding
// state (the offers, the applicant's personal forms, company contacts, required documents, the
// onboarding buddy, table picture and business card).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Timeline;
using ApplicantApp.Services.ApiModels.Timeline.Evaluation;

namespace ApplicantApi
{
    public partial class Store
    {
        /// <summary>
        /// The job offer of each application at or past the offer stage, by application Id.
        /// </summary>
        public Dictionary<Guid, GetApplicationJobOfferResponseModel> JobOffers { get; set; } = new Dictionary<Guid, GetApplicationJobOfferResponseModel>();

        /// <summary>
        /// The language allowance's degrees (score bands and monthly amounts).
        /// </summary>
        public List<JobCompensationItemModel> LanguageJobCompensations { get; set; } = new List<JobCompensationItemModel>();

        public List<PicklistItemModel> BloodGroupTypes { get; set; } = new List<PicklistItemModel>();

        /// <summary>
        /// The evaluation forms that belong to the applicant, not to one application, by applicant Id.
        /// </summary>
        public Dictionary<Guid, PersonalForms> PersonalForms { get; set; } = new Dictionary<Guid, PersonalForms>();

        /// <summary>
        /// The company contacts and the evaluation's required documents of each application, by
        /// application Id.
        /// </summary>
        public Dictionary<Guid, List<ApplicantCompanyContactItem>> CompanyContacts { get; set; } = new Dictionary<Guid, List<ApplicantCompanyContactItem>>();
        public Dictionary<Guid, List<RequiredDocument>> EvaluationDocuments { get; set; } = new Dictionary<Guid, List<RequiredDocument>>();

        /// <summary>
        /// The preboarding data of each application at the preboarding stage, by application Id.
        /// </summary>
        public Dictionary<Guid, Preboarding> Preboardings { get; set; } = new Dictionary<Guid, Preboarding>();

        public PersonalForms PersonalFormsOf(Applicant applicant)
        {
            if (!PersonalForms.TryGetValue(applicant.Id, out var forms))
                PersonalForms[applicant.Id] = forms = new PersonalForms();
            return forms;
        }

        public static List<T> Of<T>(Dictionary<Guid, List<T>> lists, Guid applicationId)
        {
            if (!lists.TryGetValue(applicationId, out var list))
                lists[applicationId] = list = new List<T>();
            return list;
        }

        public string PhoneCode(Guid? countryId)
        {
            return Lookups["Countries"].FirstOrDefault(c => c.Id == countryId)?.Description;
        }
    }

    public partial class JobApplication
    {
        /// <summary>
        /// The applicant checked and shared the evaluation forms: the stage leaves the forms'
        /// step (its status passes 440, which makes them read-only). False when the stage is not
        /// waiting for them.
        /// </summary>
        public bool ApproveInformation()
        {
            var stage = StageOf(ApplicationStageCategories.Evaluation);
            if (IsPassed || Stage != ApplicationStageCategories.Evaluation || stage == null || !stage.CheckAndShare)
                return false;

            LastUpdatedDate = DateTime.Now;
            stage.CheckAndShare = false;
            stage.ApplicantInteracted = true;
            stage.SystemStatusCode = 440;
            stage.TimelineDefinitionResult = ApplicantApp.Constants.TimelineDefinitionResult.PENDING;
            stage.HorizontalTitle = "Bilgilerini paylaştın";
            stage.BigDescription = null;
            stage.SmallDescription = "Bilgilerini ve belgelerini kontrol edip sana döneceğiz.";
            stage.History.Add(new ProcessItem { Description = "Bilgilerini onayladın", Date = LastUpdatedDate });
            return true;
        }
    }

    /// <summary>
    /// Used name, surname and address, the emergency contact, the spouse and the other personal
    /// information (kept as the app sends them).
    /// </summary>
    public class PersonalForms
    {
        public string UsedName { get; set; }
        public string UsedSurname { get; set; }
        public string Address { get; set; }
        public UpdateApplicantEmergencyContactRequestModel EmergencyContact { get; set; } = new UpdateApplicantEmergencyContactRequestModel();
        public UpdateApplicantSpouseRequestModel Spouse { get; set; } = new UpdateApplicantSpouseRequestModel();
        public UpdateApplicantOtherPersonalInformationRequestModel OtherPersonalInformation { get; set; } = new UpdateApplicantOtherPersonalInformationRequestModel();
    }

    /// <summary>
    /// A required document's slot (Id) and the file uploaded to it, if any (DocumentId).
    /// </summary>
    public class RequiredDocument
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Title { get; set; }
        public int Order { get; set; }
        public bool IsRequired { get; set; }
        public Guid? DocumentId { get; set; }
        public string FileName { get; set; }
        public string MimeType { get; set; }
        public string Base64String { get; set; }
    }

    public class Preboarding
    {
        public DateTime? JobStartDate { get; set; }
        public string BuddyFullName { get; set; }
        public string BuddyEmail { get; set; }
        public string TablePicture { get; set; }
        public string TablePictureMimeType { get; set; }
        public BusinessCard BusinessCard { get; set; } = new BusinessCard();
        public List<RequiredDocument> Documents { get; set; } = new List<RequiredDocument>();

        public string JobStartDateText => JobStartDate?.ToString("d MMMM yyyy dddd", new CultureInfo("tr-TR"));
    }

    public class BusinessCard
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public Guid? CountryId { get; set; }
        public string CellPhone { get; set; }
        public bool UsePhoneOnBusinessCard { get; set; }
        public bool IsApproved { get; set; }
    }
}
