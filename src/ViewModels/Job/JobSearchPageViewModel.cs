using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Models;
using LookupItemModel = ApplicantApp.Pages.LookupItemModel;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.General;

namespace ApplicantApp.ViewModels.Job
{
    /// <summary>
    /// The choices of the job filter page: the audiences, the city and the work areas, and the
    /// cities offered in the job filter.
    /// </summary>
    public class JobSearchPageViewModel : BaseViewModel
    {
        private bool? _isStudent;
        public bool? IsStudent
        {
            get => _isStudent;
            set
            {
                if (_isStudent == value) return;
                _isStudent = value;
                OnPropertyChanged(nameof(IsStudent));
            }
        }

        private bool? _isNewGraduate;
        public bool? IsNewGraduate
        {
            get => _isNewGraduate;
            set
            {
                if (_isNewGraduate == value) return;
                _isNewGraduate = value;
                OnPropertyChanged(nameof(IsNewGraduate));
            }
        }

        private bool? _isProfessional;
        public bool? IsProfessional
        {
            get => _isProfessional;
            set
            {
                if (_isProfessional == value) return;
                _isProfessional = value;
                OnPropertyChanged(nameof(IsProfessional));
            }
        }

        /// <summary>
        /// Null stands for all cities.
        /// </summary>
        private Guid? _selectedCity;
        public Guid? SelectedCity
        {
            get => _selectedCity;
            set
            {
                if (_selectedCity == value) return;
                _selectedCity = value;
                OnPropertyChanged(nameof(SelectedCity));
            }
        }

        private List<LookupItemModel> _selectedWorkAreas = new List<LookupItemModel>();
        public List<LookupItemModel> SelectedWorkAreas
        {
            get => _selectedWorkAreas;
            set
            {
                if (Equals(_selectedWorkAreas, value)) return;
                _selectedWorkAreas = value;
                OnPropertyChanged(nameof(SelectedWorkAreas));
            }
        }

        private List<IPicker> _cities = new List<IPicker>();
        /// <summary>
        /// The first item, with the value Guid.Empty, stands for all cities.
        /// </summary>
        public List<IPicker> Cities
        {
            get => _cities;
            set
            {
                if (Equals(_cities, value)) return;
                _cities = value;
                OnPropertyChanged(nameof(Cities));
            }
        }

        /// <summary>
        /// Fills Cities with the "all cities" item followed by the cities offered in the job
        /// filter. A failed call shows the error and leaves Cities as it was.
        /// </summary>
        public async Task GetCities()
        {
            var response = await ApiManager.GetCities(new GetCitiesRequestModel { IsJobSearchPage = true });
            var result = await this.Read<GetCitiesResponseModel>(response);
            if (result != null)
            {
                var cities = new List<IPicker> { new PickerItemModel<Guid> { Text = AppResources.AllCity, Value = Guid.Empty } };
                foreach (var city in result.Cities.Where(z => z.AppearJobFilter))
                {
                    cities.Add(new PickerItemModel<Guid> { Text = city.Name, Value = city.Id });
                }
                Cities = cities;
            }
        }
    }
}
