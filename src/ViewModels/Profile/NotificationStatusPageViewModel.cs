using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.Services.ApiModels.Profile.Settings;
using Newtonsoft.Json;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// The applicant's mobile and e-mail notification choices, read from and sent to the server.
    /// </summary>
    public class NotificationStatusPageViewModel : BaseViewModel
    {
        private bool sendMobileNotification;
        public bool SendMobileNotification
        {
            get => sendMobileNotification;
            set
            {
                if (sendMobileNotification == value)
                    return;
                sendMobileNotification = value;
                OnPropertyChanged(nameof(SendMobileNotification));
            }
        }

        private bool sendEmailNotification;
        public bool SendEmailNotification
        {
            get => sendEmailNotification;
            set
            {
                if (sendEmailNotification == value)
                    return;
                sendEmailNotification = value;
                OnPropertyChanged(nameof(SendEmailNotification));
            }
        }

        public async Task<bool> GetApplicantNotificationStatus()
        {
            var response = await ApiManager.GetApplicantNotificationStatus();
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicantNotificationStatusResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                    ShowErrorMessage(result.BaseErrorMessage);
                else if (result.ModelStateErrors != null)
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    SendMobileNotification = result.SendMobileNotification;
                    SendEmailNotification = result.SendEmailNotification;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends the current SendMobileNotification value.
        /// </summary>
        public async Task<bool> ChangeApplicantMobileNotificationStatus()
        {
            var response = await ApiManager.ChangeApplicantMobileNotificationStatus(new ChangeApplicantMobileNotificationStatusRequestModel
            {
                SendNotification = SendMobileNotification
            });
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<ChangeApplicantMobileNotificationStatusResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                    ShowErrorMessage(result.BaseErrorMessage);
                else if (result.ModelStateErrors != null)
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sends the current SendEmailNotification value.
        /// </summary>
        public async Task<bool> ChangeApplicantEmailNotificationStatus()
        {
            var response = await ApiManager.ChangeApplicantEmailNotificationStatus(new ChangeApplicantEmailNotificationStatusRequestModel
            {
                SendEmail = SendEmailNotification
            });
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<ChangeApplicantEmailNotificationStatusResponseModel>(json));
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
