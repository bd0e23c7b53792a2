using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Profile.Preview;
using Newtonsoft.Json;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// The whole profile as the preview step of the wizard shows it.
    /// </summary>
    public class PreviewProfileViewViewModel : BaseViewModel
    {
        private GetApplicantProfilePreviewResponseModel applicantProfile;
        public GetApplicantProfilePreviewResponseModel ApplicantProfile
        {
            get => applicantProfile;
            set
            {
                if (Equals(applicantProfile, value))
                    return;
                applicantProfile = value;
                OnPropertyChanged(nameof(ApplicantProfile));
            }
        }

        public async Task<bool> GetApplicantProfilePreview()
        {
            var response = await ApiManager.GetApplicantProfilePreview();
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicantProfilePreviewResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                    ShowErrorMessage(result.BaseErrorMessage);
                else if (result.ModelStateErrors != null)
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    ApplicantProfile = result;
                    return true;
                }
            }

            return false;
        }
    }
}
