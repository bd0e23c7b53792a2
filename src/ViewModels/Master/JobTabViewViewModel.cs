using ApplicantApp.Services.ApiModels.Job;
using ApplicantApp.ViewModels.Job;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.Master
{
    /// <summary>
    /// Pages through the job adverts that match the filter and the search key, and loads the
    /// featured adverts for the same audience. Each loader returns null after showing the error.
    /// </summary>
    public class JobTabViewViewModel : BaseViewModel
    {
        /// <summary>
        /// Adverts per page; the view treats a shorter page as the last one.
        /// </summary>
        const int PageCount = 5;

        JobFilter _jobFilter = new JobFilter();
        public JobFilter JobFilter
        {
            get => _jobFilter;
            set
            {
                if (Equals(_jobFilter, value)) return;
                _jobFilter = value;
                OnPropertyChanged(nameof(JobFilter));
                OnPropertyChanged(nameof(FilterCount));
            }
        }

        /// <summary>
        /// The number of criteria chosen: each audience switched on, the city and each work area.
        /// </summary>
        public int FilterCount =>
            (JobFilter.IsStudent == true ? 1 : 0) + (JobFilter.IsNewGraduate == true ? 1 : 0) + (JobFilter.IsProfessional == true ? 1 : 0) +
            (JobFilter.CityId.HasValue ? 1 : 0) + (JobFilter.WorkAreas?.Count ?? 0);

        /// <summary>
        /// Zero-based; the view resets it for a new search, and "show more" moves it on.
        /// </summary>
        public int PageNumber { get; set; }

        public string SearchKey { get; set; }

        int _totalRecordCount;
        public int TotalRecordCount
        {
            get => _totalRecordCount;
            set
            {
                if (_totalRecordCount == value) return;
                _totalRecordCount = value;
                OnPropertyChanged(nameof(TotalRecordCount));
                OnPropertyChanged(nameof(SearchResultText));
            }
        }

        int _totalPrestigeRecordCount;
        public int TotalPrestigeRecordCount
        {
            get => _totalPrestigeRecordCount;
            set
            {
                if (_totalPrestigeRecordCount == value) return;
                _totalPrestigeRecordCount = value;
                OnPropertyChanged(nameof(TotalPrestigeRecordCount));
                OnPropertyChanged(nameof(SearchResultText));
            }
        }

        public string SearchResultText => $"{TotalRecordCount + TotalPrestigeRecordCount} ilan bulundu";

        /// <summary>
        /// Loads the page PageNumber, or the next one when showMore is set.
        /// </summary>
        public async Task<List<JobItemModel>> GetJobsBySearch(bool showMore)
        {
            if (showMore)
                PageNumber++;

            var httpResponseMessage = await ApiManager.GetJobsBySearch(new GetJobsBySearchRequestModel
            {
                PageCount = PageCount,
                PageNumber = PageNumber,
                SearchKey = SearchKey,
                IsStudent = JobFilter.IsStudent,
                IsNewGraduated = JobFilter.IsNewGraduate,
                IsProfessional = JobFilter.IsProfessional,
                IsAllCitiesSelected = !JobFilter.CityId.HasValue,
                Cities = JobFilter.CityId?.ToString(),
                SubWorkAreas = JobFilter.WorkAreas == null ? null : string.Join(",", JobFilter.WorkAreas.Select(z => z.Value))
            });

            var jsonResponse = await this.Read<GetJobsBySearchResponseModel>(httpResponseMessage);
            if (jsonResponse != null)
            {
                TotalRecordCount = jsonResponse.TotalRecordCount;
                return jsonResponse.Jobs;
            }

            return null;
        }

        /// <summary>
        /// Loads the featured adverts for the audience of the filter.
        /// </summary>
        public async Task<List<PrestigeJobItemModel>> GetPrestigeJob()
        {
            var httpResponseMessage = await ApiManager.GetPrestigeJob(new GetPrestigeJobRequestModel
            {
                IsStudent = JobFilter.IsStudent,
                IsNewGraduated = JobFilter.IsNewGraduate,
                IsProfessional = JobFilter.IsProfessional
            });

            var jsonResponse = await this.Read<GetPrestigeJobResponseModel>(httpResponseMessage);
            if (jsonResponse != null)
            {
                TotalPrestigeRecordCount = jsonResponse.PrestigeJobs.Count;
                return jsonResponse.PrestigeJobs;
            }

            return null;
        }
    }
}
