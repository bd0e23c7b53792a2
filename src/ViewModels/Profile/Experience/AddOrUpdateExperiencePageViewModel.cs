/*
 * Backs the form that adds, edits and deletes one work experience entry. The constructor builds
 * the fixed month and year picker lists. It also starts a background task that fills the work
 * type, sector, country and city pickers one after another. GetExperience awaits that task before
 * it loads an entry, so the pickers are filled by the time the entry arrives. The save methods
 * build a request from the bound texts, the Selected* values and the company choice. They report
 * success as a non-null result of Read, which has already shown any error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Models;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Profile.Experience;

namespace ApplicantApp.ViewModels.Profile.Experience
{
    /// <summary>
    /// The work experience form: its choices, its picker lists and the calls that save them. The
    /// work types, sectors, countries and cities load as the form opens, and an entry is loaded
    /// only after them.
    /// </summary>
    public class AddOrUpdateExperiencePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Completes when all four lookup loads have finished. If one of them throws, the later
        /// loads don't run, and awaiting this task rethrows that exception.
        /// </summary>
        readonly Task listsLoaded;

        public AddOrUpdateExperiencePageViewModel()
        {
            AllMonths = DatePickerItems.Months();
            // Holds only the months up to the current one, for a start date in the current year.
            // In April, for example, it holds four items valued 1 to 4.
            CurrentStartDateMonths = DatePickerItems.Months(DateTime.Now.Month);
            // Years run from the current year Y down to Y - 60: Range(Y - 60, 61) reversed gives
            // 61 items, with Y first.
            StartDateYears = DatePickerItems.Years(DateTime.Now.Year, DateTime.Now.Year - 60);
            EndDateYears = DatePickerItems.Years(DateTime.Now.Year, DateTime.Now.Year - 60);
            // The loads run in order, and each is awaited before the next starts. A lookup whose
            // Read gives null keeps its earlier list, which is empty at first.
            listsLoaded = Task.Run(async () =>
            {
                await GetWorkTypes();
                await GetSectors();
                await GetCountries();
                await GetCities();
            });
        }

        /// <summary>
        /// Sent as ApplicantPreviousCompanyId by UpdateExperience and DeleteExperience, so it has
        /// to be set before either of them is called.
        /// </summary>
        public Guid ExperienceId { get; set; }

        /// <summary>
        /// Starts empty, so a failed load leaves an empty form.
        /// </summary>
        public GetApplicantWorkExperienceDetailResponseModel WorkExperienceDetail { get; set; } = new GetApplicantWorkExperienceDetailResponseModel
        {
            ApplicantWorkExperience = new ApplicantWorkExperienceDetailItemModel { Sector = new LookupItemModel(), StillWorking = false }
        };

        /// <summary>
        /// StillWorking and the Selected* values are plain properties, read only when a request is
        /// built. When StillWorking is true, the end date is sent as null whatever end month and
        /// year are picked.
        /// </summary>
        public bool StillWorking { get; set; }
        public Pages.LookupItemModel SelectedCompany { get; set; }
        /// <summary>
        /// These hold the chosen PickerItemModel values: int for the work type, months and years,
        /// and Guid for the sector, country and city.
        /// </summary>
        public int? SelectedWorkType { get; set; }
        public Guid? SelectedSector { get; set; }
        public Guid? SelectedCountry { get; set; }
        public Guid? SelectedCity { get; set; }
        public int? SelectedStartDateMonth { get; set; }
        public int? SelectedStartDateYear { get; set; }
        public int? SelectedEndDateMonth { get; set; }
        public int? SelectedEndDateYear { get; set; }

        string _companyText;
        public string CompanyText
        {
            get { return _companyText; }
            set { Set(ref _companyText, value, () => CompanyText); }
        }

        string _divisionText;
        public string DivisionText
        {
            get { return _divisionText; }
            set { Set(ref _divisionText, value, () => DivisionText); }
        }

        string _titleText;
        public string TitleText
        {
            get { return _titleText; }
            set { Set(ref _titleText, value, () => TitleText); }
        }

        string _descriptionText;
        public string DescriptionText
        {
            get { return _descriptionText; }
            set { Set(ref _descriptionText, value, () => DescriptionText); }
        }

        /// <summary>
        /// Keep the full server items beside their picker projections. They are replaced only by a
        /// successful load.
        /// </summary>
        public List<Sector> OriginalSectors { get; private set; } = new List<Sector>();
        public List<Country> OriginalCountries { get; private set; } = new List<Country>();

        List<IPicker> _workTypes = new List<IPicker>();
        public List<IPicker> WorkTypes
        {
            get { return _workTypes; }
            set { Set(ref _workTypes, value, () => WorkTypes); }
        }

        List<IPicker> _sectors = new List<IPicker>();
        public List<IPicker> Sectors
        {
            get { return _sectors; }
            set { Set(ref _sectors, value, () => Sectors); }
        }

        List<IPicker> _countries = new List<IPicker>();
        public List<IPicker> Countries
        {
            get { return _countries; }
            set { Set(ref _countries, value, () => Countries); }
        }

        List<IPicker> _cities = new List<IPicker>();
        public List<IPicker> Cities
        {
            get { return _cities; }
            set { Set(ref _cities, value, () => Cities); }
        }

        /// <summary>
        /// The twelve months; CurrentStartDateMonths stops at this month, for the current year.
        /// </summary>
        public List<IPicker> AllMonths { get; }
        public List<IPicker> CurrentStartDateMonths { get; }
        /// <summary>
        /// Both return the same AllMonths list instance, with all twelve months.
        /// </summary>
        public List<IPicker> StartDateMonths => AllMonths;
        public List<IPicker> EndDateMonths => AllMonths;
        public List<IPicker> StartDateYears { get; }
        public List<IPicker> EndDateYears { get; }

        public async Task GetWorkTypes()
        {
            var result = await this.Read<GetWorkTypesResponseModel>(await ApiManager.GetWorkTypes(new GetWorkTypesRequestModel()));
            if (result != null)
                WorkTypes = result.WorkTypes.Select(z => (IPicker)new PickerItemModel<int> { Text = z.Name, Value = z.Value }).ToList();
        }

        public async Task GetSectors()
        {
            var result = await this.Read<GetSectorsResponseModel>(await ApiManager.GetSectors(new GetSectorsRequestModel()));
            if (result == null)
                return;
            OriginalSectors = result.Sectors;
            Sectors = result.Sectors.Select(z => (IPicker)new PickerItemModel<Guid> { Text = z.Name, Value = z.Id }).ToList();
        }

        public async Task GetCountries()
        {
            var result = await this.Read<GetCountriesResponseModel>(await ApiManager.GetCountries(new GetCountriesRequestModel()));
            if (result == null)
                return;
            OriginalCountries = result.Countries;
            Countries = result.Countries.Select(z => (IPicker)new PickerItemModel<Guid> { Text = z.Name, Value = z.Id }).ToList();
        }

        public async Task GetCities()
        {
            var result = await this.Read<GetCitiesResponseModel>(await ApiManager.GetCities(new GetCitiesRequestModel()));
            if (result != null)
                Cities = result.Cities.Select(z => (IPicker)new PickerItemModel<Guid> { Text = z.Name, Value = z.Id }).ToList();
        }

        public async Task GetExperience(Guid experienceId)
        {
            // Waits for the four lookups so the pickers are filled before the entry is shown.
            // WorkExperienceDetail is replaced only when the response carries an
            // ApplicantWorkExperience; otherwise the empty default or the earlier entry stays.
            await listsLoaded;
            var result = await this.Read<GetApplicantWorkExperienceDetailResponseModel>(await ApiManager.GetApplicantWorkExperienceDetail(new GetApplicantWorkExperienceDetailRequestModel { ApplicantWorkExperienceId = experienceId }));
            if (result?.ApplicantWorkExperience != null)
                WorkExperienceDetail = result;
        }

        public async Task<bool> AddExperience()
        {
            // WorkType is sent as 0 when no work type is picked. Both dates go through Date, so a
            // month without a year, or a year without a month, is sent as null.
            var response = await ApiManager.CreateApplicantWorkExperience(new CreateApplicantWorkExperienceRequestModel
            {
                WorkType = SelectedWorkType.GetValueOrDefault(),
                Sector = SelectedSector,
                Company = Company,
                AccountId = AccountId,
                OtherCompanyName = OtherCompanyName,
                ApplicantUnit = DivisionText,
                ApplicantPosition = TitleText,
                StillWorking = StillWorking,
                BeginDate = Date(SelectedStartDateYear, SelectedStartDateMonth),
                EndDate = StillWorking ? null : Date(SelectedEndDateYear, SelectedEndDateMonth),
                JobDefinition = DescriptionText,
                CountryId = SelectedCountry,
                CityId = SelectedCity
            });
            // True only when Read returns the model, which ResponseReader allows only for a
            // Success status with no error message and no model state errors. In every other case
            // Read has already shown the error.
            return await this.Read<CreateApplicantWorkExperienceResponseModel>(response) != null;
        }

        public async Task<bool> UpdateExperience()
        {
            // Carries the same fields as AddExperience plus ExperienceId, so the two request
            // builders have to be kept in step.
            var response = await ApiManager.UpdateApplicantWorkExperience(new UpdateApplicantWorkExperienceRequestModel
            {
                ApplicantPreviousCompanyId = ExperienceId,
                WorkType = SelectedWorkType.GetValueOrDefault(),
                Sector = SelectedSector,
                Company = Company,
                AccountId = AccountId,
                OtherCompanyName = OtherCompanyName,
                ApplicantUnit = DivisionText,
                ApplicantPosition = TitleText,
                StillWorking = StillWorking,
                BeginDate = Date(SelectedStartDateYear, SelectedStartDateMonth),
                EndDate = StillWorking ? null : Date(SelectedEndDateYear, SelectedEndDateMonth),
                JobDefinition = DescriptionText,
                CountryId = SelectedCountry,
                CityId = SelectedCity
            });
            return await this.Read<UpdateApplicantWorkExperienceResponseModel>(response) != null;
        }

        public async Task<bool> DeleteExperience()
        {
            // Sends only ExperienceId, and the result follows the same Read rule as the other
            // saves.
            var response = await ApiManager.DeleteApplicantWorkExperience(new DeleteApplicantWorkExperienceRequestModel { ApplicantPreviousCompanyId = ExperienceId });
            return await this.Read<DeleteApplicantWorkExperienceResponseModel>(response) != null;
        }

        /// <summary>
        /// A company picked from the lookup goes as its account, one typed in the lookup as
        /// another company name; sectors without the lookup take CompanyText.
        /// </summary>
        string Company => SelectedCompany != null ? SelectedCompany.Text : CompanyText;
        /// <summary>
        /// When SelectedCompany is null, SelectedCompany?.OnlyText is null, and null == false is
        /// false, so no account is sent. A lookup pick with OnlyText false sends its Value.
        /// </summary>
        Guid? AccountId => SelectedCompany?.OnlyText == false ? SelectedCompany.Value : (Guid?)null;
        /// <summary>
        /// Set only for a name typed into the lookup (OnlyText true). Company still carries the
        /// same Text.
        /// </summary>
        string OtherCompanyName => SelectedCompany?.OnlyText == true ? SelectedCompany.Text : null;

        static DateTime? Date(int? year, int? month)
        {
            // Gives the first day of the month only when both parts are picked; year Y and month
            // 3, for example, give 1 March of Y. The month values come from the pickers, which run
            // 1 to 12.
            return year.HasValue && month.HasValue ? new DateTime(year.Value, month.Value, 1) : (DateTime?)null;
        }
    }
}
