/*
 * Holds the education form's choices and turns them into create, update or delete requests for one
 * education entry. The constructor fills the fixed picker lists and starts the country load
 * without awaiting it, so Countries can arrive after the page is shown and is raised through Set.
 * GetEducation loads an existing entry into EducationDetail. AddEducation and UpdateEducation
 * build the same request body from the Selected... properties, SchoolText and the derived
 * HighSchoolName and EndDate; UpdateEducation and DeleteEducation need EducationId set first, and
 * each save returns false when Read gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Models;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Profile.Education;
using LookupItemModel = ApplicantApp.Pages.LookupItemModel;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// The education form: its choices, its picker lists and the calls that save them. The
    /// countries load as the form opens; the other lists are built here.
    /// </summary>
    public class AddOrUpdateEducationPageViewModel : BaseViewModel
    {
        public AddOrUpdateEducationPageViewModel()
        {
            EducationTypes = new List<IPicker>
            {
                new PickerItemModel<Constants.EducationTypes> { Value = Constants.EducationTypes.EducationDayligth, Text = "Örgün Öğretim" },
                new PickerItemModel<Constants.EducationTypes> { Value = Constants.EducationTypes.EducationOpen, Text = "Açık Öğretim" },
                new PickerItemModel<Constants.EducationTypes> { Value = Constants.EducationTypes.DistanceLearning, Text = "Uzaktan Öğretim" }
            };
            // Bounds passed: the current year and 60 years before it for a graduation, ten years
            // ahead and the current year for an estimate.
            GraduatedEndDateYears = DatePickerItems.Years(DateTime.Now.Year, DateTime.Now.Year - 60);
            EstimatedEndDateYears = DatePickerItems.Years(DateTime.Now.Year + 10, DateTime.Now.Year);
            // Not awaited: a null result or an exception leaves Countries null, and nothing here
            // waits on it.
            Task.Run(GetCountries);
        }

        /// <summary>
        /// Target of UpdateEducation and DeleteEducation; it must be set before either is called.
        /// </summary>
        public Guid EducationId { get; set; }

        /// <summary>
        /// Starts empty, so a failed load leaves an empty form.
        /// </summary>
        public GetApplicantEducationInfoDetailResponseModel EducationDetail { get; set; } = new GetApplicantEducationInfoDetailResponseModel { ApplicantEducationInfoDetailItemModel = new ApplicantEducationInfoDetailItemModel() };

        public EducationLevels? SelectedEducationLevel { get; set; }
        public Constants.EducationTypes? SelectedEducationType { get; set; }
        public EducationStatus? SelectedEducationStatus { get; set; }
        /// <summary>
        /// A country id from Countries, sent as is, so null when none is picked.
        /// </summary>
        public Guid? SelectedCountry { get; set; }
        public int? SelectedEndDateMonth { get; set; }
        public int? SelectedEndDateYear { get; set; }
        public LookupItemModel SelectedSchool { get; set; }
        public LookupItemModel SelectedSchoolDivision { get; set; }
        public bool HaveEducationChangeProgram { get; set; }

        string _schoolText;
        public string SchoolText
        {
            get { return _schoolText; }
            // Set raises the change, so text set from code shows in the bound entry.
            set { Set(ref _schoolText, value, () => SchoolText); }
        }

        /// <summary>
        /// Built once in the constructor; the year lists stay as they were built for as long as
        /// this instance lives.
        /// </summary>
        public List<IPicker> EducationTypes { get; }
        public List<IPicker> GraduatedEndDateYears { get; }
        public List<IPicker> EstimatedEndDateYears { get; }

        List<IPicker> _countries;
        public List<IPicker> Countries
        {
            get { return _countries; }
            set { Set(ref _countries, value, () => Countries); }
        }

        /// <summary>
        /// Setting null, as the form does on a new level, rebuilds the list, which clears the
        /// picker's choice.
        /// </summary>
        List<IPicker> _endDateMonths;
        public List<IPicker> EndDateMonths
        {
            get { return _endDateMonths ?? (_endDateMonths = DatePickerItems.Months()); }
            set { _endDateMonths = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Every year a graduation or an estimate may have; rebuilt when set to null.
        /// </summary>
        List<IPicker> _endDateYears;
        public List<IPicker> EndDateYears
        {
            // This range covers both GraduatedEndDateYears and EstimatedEndDateYears.
            get { return _endDateYears ?? (_endDateYears = DatePickerItems.Years(DateTime.Now.Year + 10, DateTime.Now.Year - 60)); }
            set { _endDateYears = value; OnPropertyChanged(); }
        }

        public async Task GetCountries()
        {
            var result = await this.Read<GetCountriesResponseModel>(await ApiManager.GetCountries(new GetCountriesRequestModel()));
            // On failure Countries keeps its previous value, which is null until a load succeeds.
            if (result != null)
                Countries = result.Countries.Select(z => (IPicker)new PickerItemModel<Guid> { Text = z.Name, Value = z.Id }).ToList();
        }

        public async Task GetEducation(Guid educationId)
        {
            var result = await this.Read<GetApplicantEducationInfoDetailResponseModel>(await ApiManager.GetApplicantEducationInfoDetail(new GetApplicantEducationInfoDetailRequestModel { ApplicantEducationInfoId = educationId }));
            // A reply without its item model counts as a failure and the current detail stays; the
            // caller gets no signal either way.
            if (result?.ApplicantEducationInfoDetailItemModel != null)
                EducationDetail = result;
        }

        public async Task<bool> AddEducation()
        {
            var response = await ApiManager.CreateApplicantEducationInfo(new CreateApplicantEducationInfoRequestModel
            {
                EducationLevel = (int)SelectedEducationLevel.GetValueOrDefault(),
                EducationType = (int)SelectedEducationType.GetValueOrDefault(),
                EducationStatus = (int)SelectedEducationStatus.GetValueOrDefault(),
                University = SelectedSchool?.OnlyText == false ? SelectedSchool.Value : (Guid?)null,
                OtherSchoolName = SelectedSchool?.OnlyText == true ? SelectedSchool.Text : null,
                UniversitySection = SelectedSchoolDivision?.OnlyText == false ? SelectedSchoolDivision.Value : (Guid?)null,
                OtherEducationSectionName = SelectedSchoolDivision?.OnlyText == true ? SelectedSchoolDivision.Text : null,
                HighSchoolName = HighSchoolName,
                Country = SelectedCountry,
                EndDate = EndDate,
                IsExchangeStudent = HaveEducationChangeProgram
            });
            return await this.Read<CreateApplicantEducationInfoResponseModel>(response) != null;
        }

        public async Task<bool> UpdateEducation()
        {
            var response = await ApiManager.UpdateApplicantEducationInfo(new UpdateApplicantEducationInfoRequestModel
            {
                ApplicantEducationInfoId = EducationId,
                EducationLevel = (int)SelectedEducationLevel.GetValueOrDefault(),
                EducationType = (int)SelectedEducationType.GetValueOrDefault(),
                EducationStatus = (int)SelectedEducationStatus.GetValueOrDefault(),
                University = SelectedSchool?.OnlyText == false ? SelectedSchool.Value : (Guid?)null,
                OtherSchoolName = SelectedSchool?.OnlyText == true ? SelectedSchool.Text : null,
                UniversitySection = SelectedSchoolDivision?.OnlyText == false ? SelectedSchoolDivision.Value : (Guid?)null,
                OtherEducationSectionName = SelectedSchoolDivision?.OnlyText == true ? SelectedSchoolDivision.Text : null,
                HighSchoolName = HighSchoolName,
                Country = SelectedCountry,
                EndDate = EndDate,
                IsExchangeStudent = HaveEducationChangeProgram
            });
            return await this.Read<UpdateApplicantEducationInfoResponseModel>(response) != null;
        }

        public async Task<bool> DeleteEducation()
        {
            var response = await ApiManager.DeleteApplicantEducationInfo(new DeleteApplicantEducationInfoRequestModel { ApplicantEducationInfoId = EducationId });
            // Success means only that Read gave a result; no list or selection here is touched.
            return await this.Read<DeleteApplicantEducationInfoResponseModel>(response) != null;
        }

        /// <summary>
        /// The free-text school counts only for a high school.
        /// </summary>
        string HighSchoolName => SelectedEducationLevel == EducationLevels.Highschool ? SchoolText : null;

        /// <summary>
        /// Both parts are needed, else null; year Y with month 6 gives the first day of month 6 in
        /// Y.
        /// </summary>
        DateTime? EndDate => SelectedEndDateYear.HasValue && SelectedEndDateMonth.HasValue ? new DateTime(SelectedEndDateYear.Value, SelectedEndDateMonth.Value, 1) : (DateTime?)null;
    }
}
