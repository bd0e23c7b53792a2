/*
 * Holds the page's two notification switches and keeps them in step with the server.
 * GetApplicantNotificationStatus fills both switches from the server. Each Change method sends
 * only its own switch's current value, so that switch has to be set before the call. Every call
 * returns true only when Read returns the response model.
 */
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.Services.ApiModels.Profile.Settings;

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
                // Returning on an equal value keeps PropertyChanged from firing when the loaded
                // value matches the current one, so handlers don't run for a no-op.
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
            var result = await this.Read<GetApplicantNotificationStatusResponseModel>(response);
            // Both switches are set only on success. A failed read leaves the previous values,
            // returns false, and has already shown its error through Read.
            if (result != null)
            {
                SendMobileNotification = result.SendMobileNotification;
                SendEmailNotification = result.SendEmailNotification;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends the current SendMobileNotification value.
        /// </summary>
        public async Task<bool> ChangeApplicantMobileNotificationStatus()
        {
            // Sends SendMobileNotification as it stands at call time, whether or not it changed
            // since the last load.
            var response = await ApiManager.ChangeApplicantMobileNotificationStatus(new ChangeApplicantMobileNotificationStatusRequestModel
            {
                SendNotification = SendMobileNotification
            });
            return await this.Read<ChangeApplicantMobileNotificationStatusResponseModel>(response) != null;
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
            return await this.Read<ChangeApplicantEmailNotificationStatusResponseModel>(response) != null;
        }
    }
}
