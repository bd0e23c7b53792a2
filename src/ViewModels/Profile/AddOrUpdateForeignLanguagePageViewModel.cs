/*
 * Holds the foreign language form and turns it into create, update or delete requests for one
 * language entry. The constructor fills the fixed level and expiry-year lists and starts one
 * background task that loads the languages and then the certificates. GetLanguage awaits that task
 * before fetching the entry, so both picker lists are filled when LanguageDetail is replaced. The
 * save calls build their body from the Selected... properties, HasLanguageCertificate and the
 * parsed Score and EvaluationDate, and return false when Read gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Models;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Profile.Competence;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// The foreign language form: its choices, its picker lists and the calls that save them. The
    /// languages and certificates load as the form opens, and an entry is loaded only after them.
    /// </summary>
    public class AddOrUpdateForeignLanguagePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Kept so GetLanguage can wait on the list loads; if either load throws, the exception
        /// comes out of GetLanguage when it awaits this task.
        /// </summary>
        readonly Task listsLoaded;

        public AddOrUpdateForeignLanguagePageViewModel()
        {
            LanguageLevels = new List<IPicker>
            {
                new PickerItemModel<Constants.LanguageLevels> { Text = AppResources.Beginner, Value = Constants.LanguageLevels.Beginner },
                new PickerItemModel<Constants.LanguageLevels> { Text = AppResources.Intermediate, Value = Constants.LanguageLevels.Intermediate },
                new PickerItemModel<Constants.LanguageLevels> { Text = AppResources.Good, Value = Constants.LanguageLevels.Good },
                new PickerItemModel<Constants.LanguageLevels> { Text = AppResources.Advanced, Value = Constants.LanguageLevels.Advanced }
            };
            // Bounds passed: five years ahead of the current year and ten years back.
            ExpireYears = DatePickerItems.Years(DateTime.Now.Year + 5, DateTime.Now.Year - 10);
            listsLoaded = Task.Run(async () =>
            {
                await GetLanguages();
                // Run one after the other inside this single task, not in parallel.
                await GetLanguageCertifications();
            });
        }

        /// <summary>
        /// Target of UpdateLanguage and DeleteLanguage; it must be set before either is called.
        /// </summary>
        public Guid ApplicantLanguageInfoId { get; set; }

        /// <summary>
        /// Starts empty, so a failed load leaves an empty form.
        /// </summary>
        public GetApplicantLanguageInfoDetailResponseModel LanguageDetail { get; set; } = new GetApplicantLanguageInfoDetailResponseModel
        {
            ApplicantLanguageDetailItemModel = new ApplicantLanguageDetailItemModel { Language = new LookupItemModel(), GeneralLevel = new PicklistItemModel() }
        };

        public Guid? SelectedLanguage { get; set; }
        public Constants.LanguageLevels? SelectedLanguageLevel { get; set; }
        public Guid? SelectedCertification { get; set; }
        public int? SelectedExpireYear { get; set; }
        /// <summary>
        /// Decides whether certificate, score and expiry year are sent at all.
        /// </summary>
        public bool HasLanguageCertificate { get; set; }

        string _scoreText;
        public string ScoreText
        {
            get { return _scoreText; }
            set { Set(ref _scoreText, value, () => ScoreText); }
        }

        /// <summary>
        /// The languages as the server sent them, kept beside the picker items made from them;
        /// replaced only by a successful load.
        /// </summary>
        public List<Language> OriginalLanguages { get; private set; } = new List<Language>();

        /// <summary>
        /// Starts empty rather than null, so the picker has a list before the load ends.
        /// </summary>
        List<IPicker> _languages = new List<IPicker>();
        public List<IPicker> Languages
        {
            get { return _languages; }
            set { Set(ref _languages, value, () => Languages); }
        }

        List<IPicker> _languageCertifications = new List<IPicker>();
        public List<IPicker> LanguageCertifications
        {
            get { return _languageCertifications; }
            set { Set(ref _languageCertifications, value, () => LanguageCertifications); }
        }

        public List<IPicker> ExpireYears { get; }
        public List<IPicker> LanguageLevels { get; }

        public async Task GetLanguages()
        {
            var result = await this.Read<GetLanguagesResponseModel>(await ApiManager.GetLanguages(new GetLanguagesRequestModel()));
            if (result == null)
                return;
            // On failure the method returns before both assignments, so the two lists always come
            // from the same load.
            OriginalLanguages = result.Languages;
            Languages = result.Languages.Select(z => (IPicker)new PickerItemModel<Guid> { Text = z.Value, Value = z.Id }).ToList();
        }

        public async Task GetLanguageCertifications()
        {
            var result = await this.Read<GetLanguageCertificationsResponseModel>(await ApiManager.GetLanguageCertifications(new GetLanguageCertificationsRequestModel()));
            // Also checks the list itself, so a reply without certifications keeps the earlier
            // list.
            if (result?.LanguageCertifications != null)
                LanguageCertifications = result.LanguageCertifications.Select(z => (IPicker)new PickerItemModel<Guid> { Text = z.Value, Value = z.Id }).ToList();
        }

        public async Task GetLanguage(Guid applicantLanguageInfoId)
        {
            await listsLoaded;
            // A failed or empty reply keeps the current LanguageDetail, and the caller is not
            // told.
            var result = await this.Read<GetApplicantLanguageInfoDetailResponseModel>(await ApiManager.GetApplicantLanguageInfoDetail(new GetApplicantLanguageInfoDetailRequestModel { ApplicantLanguageInfoId = applicantLanguageInfoId }));
            if (result?.ApplicantLanguageDetailItemModel != null)
                LanguageDetail = result;
        }

        public async Task<bool> AddLanguage()
        {
            var response = await ApiManager.CreateApplicantLanguageInfo(new CreateApplicantLanguageInfoRequestModel
            {
                LanguageId = SelectedLanguage.GetValueOrDefault(),
                GeneralLevel = (int?)SelectedLanguageLevel,
                HasLanguageCertificate = HasLanguageCertificate,
                CertificationId = HasLanguageCertificate ? SelectedCertification : null,
                Score = HasLanguageCertificate ? Score : null,
                EvaluationDate = HasLanguageCertificate ? EvaluationDate : null
            });
            return await this.Read<CreateApplicantLanguageInfoResponseModel>(response) != null;
        }

        public async Task<bool> UpdateLanguage()
        {
            var response = await ApiManager.UpdateApplicantLanguageInfo(new UpdateApplicantLanguageInfoRequestModel
            {
                ApplicantLanguageInfoId = ApplicantLanguageInfoId,
                LanguageId = SelectedLanguage.GetValueOrDefault(),
                GeneralLevel = (int?)SelectedLanguageLevel,
                HasLanguageCertificate = HasLanguageCertificate,
                CertificationId = HasLanguageCertificate ? SelectedCertification : null,
                Score = HasLanguageCertificate ? Score : null,
                EvaluationDate = HasLanguageCertificate ? EvaluationDate : null
            });
            return await this.Read<UpdateApplicantLanguageInfoResponseModel>(response) != null;
        }

        public async Task<bool> DeleteLanguage()
        {
            var response = await ApiManager.DeleteApplicantLanguageInfo(new DeleteApplicantLanguageInfoRequestModel { ApplicantLanguageInfoId = ApplicantLanguageInfoId });
            return await this.Read<DeleteApplicantLanguageInfoResponseModel>(response) != null;
        }

        /// <summary>
        /// Read with the device culture, as the form checks it.
        /// </summary>
        decimal? Score => decimal.TryParse(ScoreText, out var score) ? score : (decimal?)null;

        /// <summary>
        /// A null year fails the lifted comparison and gives null; year Y gives the first of
        /// January of Y.
        /// </summary>
        DateTime? EvaluationDate => SelectedExpireYear > 0 ? new DateTime(SelectedExpireYear.Value, 1, 1) : (DateTime?)null;
    }
}
