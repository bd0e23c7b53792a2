using System;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Profile;
using Newtonsoft.Json;

namespace ApplicantApp.ViewModels.Master
{
    /// <summary>
    /// The profile tab: the applicant's dashboard summary and whether the CV is published.
    /// </summary>
    public class ProfileTabViewViewModel : BaseViewModel
    {
        private string fullname;
        public string Fullname
        {
            get => fullname;
            set
            {
                if (string.Equals(fullname, value, StringComparison.Ordinal))
                    return;
                fullname = value;
                OnPropertyChanged(nameof(Fullname));
            }
        }

        private string lastUpdateText;
        public string LastUpdateText
        {
            get => lastUpdateText;
            set
            {
                if (string.Equals(lastUpdateText, value, StringComparison.Ordinal))
                    return;
                lastUpdateText = value;
                OnPropertyChanged(nameof(LastUpdateText));
            }
        }

        private bool isPublished;
        public bool IsPublished
        {
            get => isPublished;
            set
            {
                if (isPublished == value)
                    return;
                isPublished = value;
                OnPropertyChanged(nameof(IsPublished));
            }
        }

        public GetApplicantDashboardProfileResponseModel ApplicantDashboardProfileInfo { get; set; }

        public async Task<bool> GetApplicantDashboardProfileInfo()
        {
            var response = await ApiManager.GetApplicantDashboardProfile();
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicantDashboardProfileResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                    ShowErrorMessage(result.BaseErrorMessage);
                else if (result.ModelStateErrors != null)
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    ApplicantDashboardProfileInfo = result;
                    App.Firstname = result.FirstName;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Whether the CV is published, or null when it could not be read.
        /// </summary>
        public async Task<bool?> GetApplicantCVStatus()
        {
            var response = await ApiManager.GetApplicantCVStatus();
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicantCVStatusResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                    ShowErrorMessage(result.BaseErrorMessage);
                else if (result.ModelStateErrors != null)
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return result.IsActive;
            }

            return null;
        }

        public async Task<bool> UpdateApplicantCVStatus(bool isActive)
        {
            var response = await ApiManager.UpdateApplicantCVStatus(new UpdateApplicantCVStatusRequestModel { IsActive = isActive });
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<UpdateApplicantCVStatusResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                    ShowErrorMessage(result.BaseErrorMessage);
                else if (result.ModelStateErrors != null)
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return true;
            }

            return false;
        }
    }
}
