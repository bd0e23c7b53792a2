/*
 * Fetches the applied-job and passed applied-job lists from the API and exposes a change-notifying
 * flag, IsPassedAppliedJobLoaded. Both fetch methods take the same path: get the HTTP response
 * from ApiManager, read the body, deserialize it on a background task, then either show the
 * server's first error or return the parsed model. Callers get null whenever no model is returned.
 */
using ApplicantApp.Services.ApiModels.Application;
using ApplicantApp.Services.ApiModels.Profile;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ApplicantApp.ViewModels.Master
{
    public class ApplicationsTabViewViewModel : BaseViewModel
    {
        bool _isPassedAppliedJobLoaded;
        public bool IsPassedAppliedJobLoaded
        {
            get => _isPassedAppliedJobLoaded;

            set
            {
                // Notifies only on an actual change, so reassigning the same value triggers no
                // rebinding.
                if (_isPassedAppliedJobLoaded == value) return;
                _isPassedAppliedJobLoaded = value;
                OnPropertyChanged(nameof(IsPassedAppliedJobLoaded));
            }
        }

        public ApplicationsTabViewViewModel()
        {
        }

        /// <summary>
        /// Returns the model only for a successful HTTP status whose body reports Success with no
        /// base error message and no model-state errors.
        /// </summary>
        public async Task<GetAppliedJobsResponseModel> GetAppliedJobs()
        {
            var httpResponseMessage = await ApiManager.GetAppliedJobs();

            if (httpResponseMessage.IsSuccessStatusCode)
            {
                var resultContent = await httpResponseMessage.Content.ReadAsStringAsync();
                var response = resultContent;
                var jsonResponse = await Task.Run(() => JsonConvert.DeserializeObject<GetAppliedJobsResponseModel>(response));

                // A non-empty BaseErrorMessage counts as failure whatever the status says, and it
                // is checked before model-state errors.
                if (jsonResponse.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Error ||
                                !string.IsNullOrEmpty(jsonResponse.BaseErrorMessage))
                {
                    ShowErrorMessage(jsonResponse.BaseErrorMessage);
                }
                else if (jsonResponse.ModelStateErrors != null && jsonResponse.ModelStateErrors.Any())
                {
                    // Only the first message of the first model-state entry is shown; any further
                    // errors go unreported.
                    ShowErrorMessage(jsonResponse.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (jsonResponse.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Success)
                {
                    return jsonResponse;
                }
            }

            // Reached on a failed HTTP status, after an error was shown, or silently when the
            // status is neither Error nor Success.
            return null;
        }

        /// <summary>
        /// Same flow and result rules as GetAppliedJobs, applied to the passed-jobs call and its
        /// response model.
        /// </summary>
        public async Task<GetPassedAppliedJobsResponseModel> GetPassedAppliedJobs()
        {
            var httpResponseMessage = await ApiManager.GetPassedAppliedJobs();

            if (httpResponseMessage.IsSuccessStatusCode)
            {
                var resultContent = await httpResponseMessage.Content.ReadAsStringAsync();
                var response = resultContent;
                var jsonResponse = await Task.Run(() => JsonConvert.DeserializeObject<GetPassedAppliedJobsResponseModel>(response));

                if (jsonResponse.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Error ||
                                !string.IsNullOrEmpty(jsonResponse.BaseErrorMessage))
                {
                    ShowErrorMessage(jsonResponse.BaseErrorMessage);
                }
                else if (jsonResponse.ModelStateErrors != null && jsonResponse.ModelStateErrors.Any())
                {
                    ShowErrorMessage(jsonResponse.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (jsonResponse.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Success)
                {
                    return jsonResponse;
                }
            }

            return null;
        }
    }
}
