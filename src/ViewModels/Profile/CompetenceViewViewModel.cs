/*
 * Loads and saves the competence parts of the applicant's profile: languages with the no-language
 * flag, qualifications and certifications. Each Get... call replaces its response object only on
 * success and returns false otherwise. The qualification and certification loads also rebuild the
 * matching lookup list, known items first and free-text ones after. The Update... calls send the
 * current lists minus one removed item, and only after the server accepts do they write the
 * filtered lists back and drop that item from the lookup list, so a failed save leaves local state
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.Services.ApiModels.Profile.Competence;
using LookupItemModel = ApplicantApp.Pages.LookupItemModel;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// The applicant's languages, expertise (qualifications) and certifications. The response
    /// objects are never null, so the views can read them after a failed load. The Available...
    /// lists hold the same choices as lookup items, to hand to LookupSearchPage.
    /// </summary>
    public class CompetenceViewViewModel : BaseViewModel
    {
        GetApplicantLanguageInfosResponseModel _applicantLanguageInfos = new GetApplicantLanguageInfosResponseModel();
        public GetApplicantLanguageInfosResponseModel ApplicantLanguageInfos
        {
            get { return _applicantLanguageInfos; }
            set { Set(ref _applicantLanguageInfos, value, () => ApplicantLanguageInfos); }
        }

        GetApplicantQualificationsResponseModel _applicantQualifications = new GetApplicantQualificationsResponseModel();
        public GetApplicantQualificationsResponseModel ApplicantQualifications
        {
            get { return _applicantQualifications; }
            set { Set(ref _applicantQualifications, value, () => ApplicantQualifications); }
        }

        GetApplicantCertificationsResponseModel _applicantCertifications = new GetApplicantCertificationsResponseModel();
        public GetApplicantCertificationsResponseModel ApplicantCertifications
        {
            get { return _applicantCertifications; }
            set { Set(ref _applicantCertifications, value, () => ApplicantCertifications); }
        }

        /// <summary>
        /// Rebuilt on each successful load and trimmed by UpdateQualifications; nothing in this
        /// class sets it to null.
        /// </summary>
        List<LookupItemModel> _availableQualificationLookupItems = new List<LookupItemModel>();
        public List<LookupItemModel> AvailableQualificationLookupItems
        {
            get { return _availableQualificationLookupItems; }
            set { Set(ref _availableQualificationLookupItems, value, () => AvailableQualificationLookupItems); }
        }

        List<LookupItemModel> _availableCertificationLookupItems = new List<LookupItemModel>();
        public List<LookupItemModel> AvailableCertificationLookupItems
        {
            get { return _availableCertificationLookupItems; }
            set { Set(ref _availableCertificationLookupItems, value, () => AvailableCertificationLookupItems); }
        }

        /// <summary>
        /// Only a bound value here; the save goes through UpdateApplicantNotHavingLanguageStatus.
        /// </summary>
        bool _iDontKnowForeingLanguage;
        public bool IDontKnowForeingLanguage
        {
            get { return _iDontKnowForeingLanguage; }
            set { Set(ref _iDontKnowForeingLanguage, value, () => IDontKnowForeingLanguage); }
        }

        /// <summary>
        /// Set when the expertise is saved while applying to this job.
        /// </summary>
        public Guid? JobID { get; set; }

        public async Task<bool> GetApplicantLanguageInfos()
        {
            var result = await this.Read<GetApplicantLanguageInfosResponseModel>(await ApiManager.GetApplicantLanguageInfos());
            if (result == null)
                return false;
            ApplicantLanguageInfos = result;
            return true;
        }

        /// <summary>
        /// The saved "I don't know a foreign language" flag, or null when it could not be read.
        /// </summary>
        public async Task<bool?> GetApplicantNotHavingLanguageStatus()
        {
            var result = await this.Read<GetApplicantNotHavingLanguageStatusResponseModel>(await ApiManager.GetApplicantNotHavingLanguageStatus());
            return result?.NotHavingLanguage;
        }

        public async Task<bool> UpdateApplicantNotHavingLanguageStatus(bool status)
        {
            // Only the flag is sent; IDontKnowForeingLanguage is neither read nor changed here.
            var response = await ApiManager.UpdateApplicantNotHavingLanguageStatus(new UpdateApplicantNotHavingLanguageStatusRequestModel { NotHavingLanguage = status });
            return await this.Read<UpdateApplicantNotHavingLanguageStatusResponseModel>(response) != null;
        }

        public async Task<bool> GetApplicantQualifications()
        {
            var result = await this.Read<GetApplicantQualificationsResponseModel>(await ApiManager.GetApplicantQualifications());
            if (result == null)
                return false;
            ApplicantQualifications = result;
            // Known items carry their id, score and application flag; free-text items follow with
            // no id, so two known qualifications and one typed one give three items in that order.
            AvailableQualificationLookupItems = result.ApplicantQualifications
                .Select(z => new LookupItemModel { Value = z.Id, Text = z.Name, Score = z.Score, HasApplication = z.HasApplication, IconType = "ic_checkbox_red.svg" })
                .Concat(result.ApplicantOtherQualifications.Select(ToFreeTextItem)).ToList();
            return true;
        }

        public async Task<bool> GetApplicantCertifications()
        {
            var result = await this.Read<GetApplicantCertificationsResponseModel>(await ApiManager.GetApplicantCertifications());
            if (result == null)
                return false;
            ApplicantCertifications = result;
            // Same order as the qualification list, but with no score or application flag.
            AvailableCertificationLookupItems = result.ApplicantCertifications
                .Select(z => new LookupItemModel { Value = z.Id, Text = z.Name, IconType = "ic_checkbox_red.svg" })
                .Concat(result.ApplicantOtherCertifications.Select(ToFreeTextItem)).ToList();
            return true;
        }

        /// <summary>
        /// Saves ApplicantQualifications, less the item with removeId or the free text removeText,
        /// which on success also leave the lists here. A score sent must be whole; a missing one
        /// goes as 0.
        /// </summary>
        public async Task<bool> UpdateQualifications(Guid? removeId = null, string removeText = null)
        {
            // Filtered copies rather than the live lists; they are written back only after the
            // server accepts the save.
            var qualifications = ApplicantQualifications.ApplicantQualifications.Where(z => z.Id != removeId).ToList();
            // Removing by text drops every free-text entry equal to removeText, duplicates
            // included; a null removeText keeps them all.
            var others = ApplicantQualifications.ApplicantOtherQualifications.Where(z => removeText == null || z != removeText).ToList();
            var request = new ModifyApplicantQualificationsRequestModel
            {
                ApplicantQualifications = qualifications.Select(z => new QualificationsModel { ID = z.Id, Score = (int)z.Score.GetValueOrDefault() }).ToList(),
                ApplicantOtherQualifications = others,
                ApplicationID = ApplicantQualifications.ApplicationID,
                JobID = JobID
            };
            // A set JobID picks the application endpoint; the request carries ApplicationID from
            // the last load and JobID in both cases.
            var response = JobID.HasValue ? await ApiManager.ModifyApplicantQualificationsForApplication(request) : await ApiManager.ModifyApplicantQualifications(request);
            // On a failed save nothing local changes, so a retry sends the same removal again.
            if (await this.Read<ModifyApplicantQualificationsResponseModel>(response) == null)
                return false;
            // The existing response object is changed in place, so the ApplicantQualifications
            // setter is not called.
            ApplicantQualifications.ApplicantQualifications = qualifications;
            ApplicantQualifications.ApplicantOtherQualifications = others;
            // Free-text items are matched by their text and all others by Value against removeId.
            AvailableQualificationLookupItems?.RemoveAll(z => z.OnlyText ? z.text == removeText : z.Value == removeId);
            return true;
        }

        /// <summary>
        /// Saves ApplicantCertifications, less the item with removeId or the free text removeText,
        /// which on success also leave the lists here.
        /// </summary>
        public async Task<bool> UpdateCertifications(Guid? removeId = null, string removeText = null)
        {
            var certifications = ApplicantCertifications.ApplicantCertifications.Where(z => z.Id != removeId).ToList();
            var others = ApplicantCertifications.ApplicantOtherCertifications.Where(z => removeText == null || z != removeText).ToList();
            // Certifications go as bare ids, with no score, ApplicationID or JobID, and always to
            // the same endpoint.
            var response = await ApiManager.ModifyApplicantCertifications(new ModifyApplicantCertificationsRequestModel
            {
                ApplicantCertifications = certifications.Select(z => z.Id).ToList(),
                ApplicantOtherCertifications = others
            });
            if (await this.Read<ModifyApplicantCertificationsResponseModel>(response) == null)
                return false;
            // Changed in place like the qualifications, so the ApplicantCertifications setter is
            // not called.
            ApplicantCertifications.ApplicantCertifications = certifications;
            ApplicantCertifications.ApplicantOtherCertifications = others;
            // Same matching as in UpdateQualifications.
            AvailableCertificationLookupItems?.RemoveAll(z => z.OnlyText ? z.text == removeText : z.Value == removeId);
            return true;
        }

        static LookupItemModel ToFreeTextItem(string text)
        {
            // Typed text has no id, so Value is the empty Guid and both Text and DisplayText hold
            // the text.
            return new LookupItemModel { Value = Guid.Empty, Text = text, DisplayText = text, IconType = "ic_checkbox_red.svg" };
        }
    }
}
