/*
 * Withdraws an application through the API and reports the outcome as a bool. The request carries
 * only the application id. The response goes through the checks used elsewhere: an error status or
 * message first, then model-state errors, each shown to the user. Only a Success status returns
 * true.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Application;
using Newtonsoft.Json;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    public class ApplicationSettingsPopupPageViewModel : BaseViewModel
    {
        public ApplicationSettingsPopupPageViewModel()
        {
        }

        /// <summary>
        /// A non-success HTTP status, or a status that is neither Error nor Success, returns false
        /// without showing any message.
        /// </summary>
        public async Task<bool> WithdrawApplication(Guid applicationId)
        {
            var withdrawApplicationRequestModel = new WithdrawApplicationRequestModel { ApplicationId = applicationId };
            var httpResponse = await ApiManager.WithdrawApplication(withdrawApplicationRequestModel).ConfigureAwait(false);

            if (httpResponse.IsSuccessStatusCode)
            {
                var response = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                var withdrawApplicationResponseModel = await Task.Run(() => JsonConvert.DeserializeObject<WithdrawApplicationResponseModel>(response)).ConfigureAwait(false);
                if (withdrawApplicationResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(withdrawApplicationResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(withdrawApplicationResponseModel.BaseErrorMessage);
                    return false;
                }

                if (withdrawApplicationResponseModel.ModelStateErrors != null && withdrawApplicationResponseModel.ModelStateErrors.Any())
                {
                    // Only the first message of the first model-state entry is shown; the others
                    // are dropped.
                    ShowErrorMessage(withdrawApplicationResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                if (withdrawApplicationResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
