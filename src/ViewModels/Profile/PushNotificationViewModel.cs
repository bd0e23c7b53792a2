/*
 * Reports a change of the device push token to the server, sending the new token, the previous one
 * and the operating system name, and returns whether the server accepted it. It uses the same
 * request, Json.NET deserialization and ordered error check as the profile page view model,
 * showing the first server error through ShowErrorMessage.
 */
using ApplicantApp.Services;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Profile;
using Newtonsoft.Json;
using System.Linq;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.Profile
{
    public class PushNotificationViewModel : BaseViewModel
    {
        public PushNotificationViewModel()
        {

        }

        /// <summary>
        /// Copies the three arguments into the request unchanged. Returns true only when the HTTP
        /// call succeeds and the body reports Success without an error message or model-state
        /// errors.
        /// </summary>
        public async Task<bool> ModifyApplicantPushToken(string newPushToken, string oldPushToken, string operatingSystem)
        {
            var sendModel = new ModifyApplicantPushTokenRequestModel();
            sendModel.NewPushToken = newPushToken;
            sendModel.OldPushToken = oldPushToken;
            sendModel.OperationSystem = operatingSystem;

            var response = await ApiManager.ModifyApplicantPushToken(sendModel);

            if (response.IsSuccessStatusCode)
            {
                var resultContent = await response.Content.ReadAsStringAsync();
                ModifyApplicantPushTokenResponseModel outModel =
                       await Task.Run(() =>
                       {
                           return JsonConvert.DeserializeObject<ModifyApplicantPushTokenResponseModel>(resultContent);
                       });

                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                    ShowErrorMessage(outModel.BaseErrorMessage);
                else if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                    ShowErrorMessage(outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return true;
            }
            return false;
        }
    }
}
