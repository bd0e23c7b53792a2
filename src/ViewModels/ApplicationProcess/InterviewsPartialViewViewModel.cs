/*
 * Loads interview-stage data for one application from the API and exposes it as bindable
 * properties. Each of the two async methods sends a request keyed by the application id and reads
 * the response body as JSON on a background thread. It then checks, in order, for an error status
 * or non-empty base message, then for model-state errors, then for a Success status. Only the
 * Success branch updates a property and can return true; every other path returns false. The two
 * methods share no state besides the properties they set, so they may be called in any order.
 */
using ApplicantApp.Helpers;
using ApplicantApp.Services.ApiModels.Timeline;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    public class InterviewsPartialViewViewModel : BaseViewModel
    {
        /// <summary>
        /// Stage definition from the last successful GetHorizontalInterviewStage call; null until
        /// then.
        /// </summary>
        private TimelineDefinitionItemModel definition;
        /// <summary>
        /// Backing field for ReferrerEmployees; the constructor sets it so it starts as an empty
        /// list rather than null.
        /// </summary>
        private List<ReferrerEmployeeItemModel> referrerEmployees;
        public TimelineDefinitionItemModel Definition
        {
            get
            {
                return definition;
            }
            set
            {
                // Skips notification when the same value is assigned again, so bound views are not
                // refreshed needlessly.
                if (object.Equals(definition, value))
                    return;

                definition = value;
                OnPropertyChanged(nameof(Definition));
            }
        }

        public List<ReferrerEmployeeItemModel> ReferrerEmployees
        {
            get
            {
                return referrerEmployees;
            }
            set
            {
                // List<T> does not override Equals, so this is reference equality: a new list with
                // identical items still notifies, while changes made inside the current list raise
                // nothing.
                if (object.Equals(ReferrerEmployees, value))
                    return;

                referrerEmployees = value;
                OnPropertyChanged(nameof(ReferrerEmployees));
            }
        }


        public InterviewsPartialViewViewModel()
        {
            // Assigning through the setter raises PropertyChanged once during construction.
            ReferrerEmployees = new List<ReferrerEmployeeItemModel>();
        }

        public async Task<bool> GetHorizontalInterviewStage(Guid applicationId)
        {
            var response = await ApiManager.GetHorizontalInterviewStage(
                            new GetHorizontalInterviewStageRequestModel()
                            {
                                ApplicationId = applicationId,
                            });

            // A non-success HTTP status skips all parsing and falls through to false without
            // showing any message.
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // Deserialization runs on a thread-pool thread via Task.Run, so large JSON is not
                // parsed on the caller's context.
                var model = await Task.Run(() => JsonConvert.DeserializeObject<GetHorizontalInterviewStageResponseModel>(content));

                // A non-empty BaseErrorMessage counts as failure even when the status is Success;
                // with status Error and no message, the text passed on may be null or empty.
                if (model.BaseResponseModelStatus == ApplicantApp.Services.ApiModels.BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(model.BaseErrorMessage))
                {
                    ShowErrorMessage(model.BaseErrorMessage);
                }
                else if (model.ModelStateErrors != null && model.ModelStateErrors.Any())
                {
                    // Shows only the first message of the first model-state entry; for
                    // {"Name":["a","b"],"Age":["c"]} that is "a".
                    ShowErrorMessage(model.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (model.BaseResponseModelStatus == ApplicantApp.Services.ApiModels.BaseResponseModelStatus.Success)
                {
                    Definition = model.Definition;

                    return true;
                }
            }

            // Also reached when the status is neither Error nor Success and there are no messages;
            // in that case nothing is shown.
            return false;
        }


        public async Task<bool> GetApplicantReferences(Guid applicationId)
        {
            var response = await ApiManager.GetApplicantReferences(
                            new GetApplicantReferencesRequestModel()
                            {
                                ApplicationId = applicationId,
                            });

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                var model = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicantReferencesResponseModel>(content));

                if (model.BaseResponseModelStatus == ApplicantApp.Services.ApiModels.BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(model.BaseErrorMessage))
                {
                    ShowErrorMessage(model.BaseErrorMessage);
                }
                else if (model.ModelStateErrors != null && model.ModelStateErrors.Any())
                {
                    ShowErrorMessage(model.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (model.BaseResponseModelStatus == ApplicantApp.Services.ApiModels.BaseResponseModelStatus.Success)
                {
                    // A successful but empty list returns false and keeps the previous
                    // ReferrerEmployees, so the return value alone does not distinguish "no
                    // references" from a failed call.
                    if(model.ReferrerEmployees.Any())
                    {
                        ReferrerEmployees = model.ReferrerEmployees;

                        return true;
                    }

                    return false;
                }
            }

            return false;
        }
    }
}
