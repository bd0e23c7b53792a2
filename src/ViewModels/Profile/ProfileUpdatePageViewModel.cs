/*
 * Sends applicant, application and survey-session requests through ApiManager and turns each reply
 * into a plain result for the page. Every method follows one path: build or take a request model,
 * await the HTTP call, read the body as a string, deserialize it with Json.NET on a thread-pool
 * task, then test the reply in a fixed order (error status or message, then model-state errors,
 * then success). The first error found is shown through ShowErrorMessage. A non-success HTTP code
 * or any unmatched status yields null or false. Two results are also kept in bindable properties,
 * StageStatusList and CreateApplicationId, which raise change notification for the view.
 */
using ApplicantApp.Pages;
using ApplicantApp.Services;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Application;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.Services.ApiModels.Profile.Preview;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ApplicantApp.ViewModels.Profile
{
    public class ProfileUpdatePageViewModel : BaseViewModel
    {
        public ProfileUpdatePageViewModel()
        {

        }

        /// <summary>
        /// Backing field for StageStatusList, filled by a successful GetStagesCompletedStatus call
        /// and null until then.
        /// </summary>
        List<StageStatusItemModel> _StageStatusList;
        public List<StageStatusItemModel> StageStatusList
        {
            get { return _StageStatusList; }
            set
            {
                // List<T> does not override Equals, so this is a reference check. Assigning the
                // same instance raises nothing, while a new list with identical items still raises
                // a change.
                if (Equals(StageStatusList, value))
                    return;
                _StageStatusList = value;
                OnPropertyChanged(PropertyNames.StageStatusList);
            }
        }

        Guid _CreateApplicationId;
        public Guid CreateApplicationId
        {
            get { return _CreateApplicationId; }
            set
            {
                // Guid compares by value, so assigning an equal id raises no notification.
                if (_CreateApplicationId == value)
                    return;
                _CreateApplicationId = value;
                OnPropertyChanged(PropertyNames.CreateApplicationId);
            }
        }

        /// <summary>
        /// Fetches the applicant's stage status list. On success it stores the list in
        /// StageStatusList and returns it; otherwise it shows any server error and returns null. An
        /// ApplicantNotFound reply also signs the user out before null is returned.
        /// </summary>
        public async Task<List<StageStatusItemModel>> GetStagesCompletedStatus()
        {
            var response = await ApiManager.GetStagesCompletedStatus();

            if (response.IsSuccessStatusCode)
            {
                var resultContent = await response.Content.ReadAsStringAsync();
                GetStagesCompletedStatusResponseModel outModel =
                       await Task.Run(() =>
                       {
                           return JsonConvert.DeserializeObject<GetStagesCompletedStatusResponseModel>(resultContent);
                       });

                // Checks run in this order, so an Error status or any non-empty BaseErrorMessage
                // wins even when the status says Success. For model-state errors, only the first
                // message of the first entry is shown and the rest are dropped.
                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                    ShowErrorMessage(outModel.BaseErrorMessage);
                else if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.ApplicantNotFound)
                {
                    // The server reports no such applicant. Cookies, the in-memory access token
                    // and the local database cache are cleared before the message is shown, so
                    // nothing from the old session is left for the next login.
                    new Dependency.AppClearCookies().Clear();
                    App.AccessToken = null;
                    await App.Database.ClearCache();
                    ShowErrorMessage("Hesabınız kapandığı için yeniden giriş yapmalısınız.");
                    // Replaces the whole navigation stack with a fresh MainPage, so the user
                    // cannot go back into the closed account's pages; the method then still
                    // returns null.
                    Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new MainPage()) { BarTextColor = Color.White, BarBackgroundColor = Constants.Statics.WelvetoRed };
                }
                else if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                    ShowErrorMessage(outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    // Only a Success reply reaches here, and the same list instance is both stored
                    // for binding and returned.
                    StageStatusList = outModel.StageStatus;
                    return outModel.StageStatus;
                }
                // Reached after a shown error, after ApplicantNotFound, or for any status other
                // than Success.
                return null;
            }
            else
            {
                // Non-success HTTP code; no message is shown in this case.
                return null;
            }
        }

        /// <summary>
        /// Asks the server to approve the applicant's information for the given application.
        /// Returns true only on an HTTP success whose body reports Success with no error message
        /// and no model-state errors.
        /// </summary>
        public async Task<bool> ApproveApplicantInformation(Guid applicationId)
        {
            var sendModel = new ApproveApplicantInformationRequestModel
            {
                ApplicationId = applicationId,
            };

            var response = await ApiManager.ApproveApplicantInformation(sendModel);

            if (response.IsSuccessStatusCode)
            {
                var resultContent = await response.Content.ReadAsStringAsync();
                ApproveApplicantInformationResponseModel outModel =
                       await Task.Run(() =>
                       {
                           return JsonConvert.DeserializeObject<ApproveApplicantInformationResponseModel>(resultContent);
                       });

                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                    ShowErrorMessage(outModel.BaseErrorMessage);
                else if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                    ShowErrorMessage(outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return true;
            }
            // Covers both a non-success HTTP code and a parsed reply that matched no Success
            // branch.
            return false;
        }

        /// <summary>
        /// Applies to a job, records the new ApplicationId in CreateApplicationId and, when a
        /// survey session id is given, links that session to the new application. surveySessionId
        /// is not part of the apply request itself, while isEditQualication is passed through as
        /// IsEditQualification.
        /// </summary>
        public async Task<bool> Apply(Guid jobId, Guid? surveySessionId = null, bool isEditQualication = false)
        {
            var sendModel = new ApplyJobRequestModel
            {
                JobId = jobId,
                IsEditQualification = isEditQualication
            };
            var response = await ApiManager.ApplyJob(sendModel);

            if (response.IsSuccessStatusCode)
            {
                var resultContent = await response.Content.ReadAsStringAsync();
                var outModel =
                       await Task.Run(() =>
                       {
                           return JsonConvert.DeserializeObject<ApplyJobResponseModel>(resultContent);
                       });

                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                {
                    ShowErrorMessage(outModel.BaseErrorMessage);
                }

                else if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                    ShowErrorMessage(outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    // Set before survey linking, so the id is kept even if linking fails.
                    CreateApplicationId = outModel.ApplicationId;

                    // Linking is best effort: any exception is swallowed and the
                    // UpdateSurveySession reply is not inspected, so Apply returns true whenever
                    // the application itself succeeded.
                    if (surveySessionId != null)
                    {
                        try
                        {
                            // Ties the just-created application to the given survey session.
                            var sendModelForAnketSession = new UpdateSurveySessionRequestModel
                            {
                                ApplicationId = outModel.ApplicationId,
                                SurveySessionId = surveySessionId.Value
                            };

                            var responseConnectApplicationWithSurveySession = await ApiManager.UpdateSurveySession(sendModelForAnketSession);
                        }
                        catch (Exception)
                        {
                        }

                    }

                    return true;
                }
                // Parsed reply with a shown error or a status other than Success.
                return false;
            }
            // Non-success HTTP code; nothing is shown to the user.
            return false;
        }

        /// <summary>
        /// Runs the server's completion check for this job. Returns the whole reply on Success and
        /// null otherwise, so callers read the details from the returned model.
        /// </summary>
        public async Task<GetApplicationCompleteControlResponseModel> GetApplicationCompleteControl(Guid jobId)
        {
            var sendModel = new GetApplicationCompleteRequestModel
            {
                JobId = jobId,
            };
            var response = await ApiManager.GetApplicationCompleteControl(sendModel);

            if (response.IsSuccessStatusCode)
            {
                var resultContent = await response.Content.ReadAsStringAsync();
                var outModel =
                       await Task.Run(() =>
                       {
                           return JsonConvert.DeserializeObject<GetApplicationCompleteControlResponseModel>(resultContent);
                       });

                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                    ShowErrorMessage(outModel.BaseErrorMessage);
                else if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                    ShowErrorMessage(outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return outModel;
                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up the survey session for a job and returns its question lists on Success, or null
        /// otherwise.
        /// </summary>
        public async Task<GetSurveySessionQuestionsListsOutModel> CheckSurveySession(Guid jobId)
        {
            var sendModel = new CheckSurveySessionRequestModel
            {
                JobId = jobId,
            };
            var response = await ApiManager.CheckSurveySession(sendModel);

            if (response.IsSuccessStatusCode)
            {
                var resultContent = await response.Content.ReadAsStringAsync();
                GetSurveySessionQuestionsListsOutModel outModel =
                       await Task.Run(() =>
                       {
                           return JsonConvert.DeserializeObject<GetSurveySessionQuestionsListsOutModel>(resultContent);
                       });

                // This reply type exposes its status as BaseOutModelStatus rather than
                // BaseResponseModelStatus, but it is tested against the same enum values in the
                // same order.
                if (outModel.BaseOutModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                    ShowErrorMessage(outModel.BaseErrorMessage);
                else if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                    ShowErrorMessage(outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (outModel.BaseOutModelStatus == BaseResponseModelStatus.Success)
                    return outModel;
                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the caller's answer request unchanged. Returns the SurveySessionID from a Success
        /// reply, or null on any failure.
        /// </summary>
        public async Task<Guid?> SetSurveySessionAnswer(SetSurveySessionAnswerRequestModel inmodel)
        {
            var response = await ApiManager.SetSurveySessionAnswer(inmodel);

            if (response.IsSuccessStatusCode)
            {
                var resultContent = await response.Content.ReadAsStringAsync();
                SetSurveySessionQuestionAnswerListResponseModelForApplication outModel =
                       await Task.Run(() =>
                       {
                           return JsonConvert.DeserializeObject<SetSurveySessionQuestionAnswerListResponseModelForApplication>(resultContent);
                       });

                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                    ShowErrorMessage(outModel.BaseErrorMessage);
                else if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                    ShowErrorMessage(outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return outModel.SurveySessionID;
                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the caller-built request unchanged and reports only whether the server replied
        /// with Success.
        /// </summary>
        public async Task<bool> UpdateSurveySession(UpdateSurveySessionRequestModel inmodel)
        {
            var response = await ApiManager.UpdateSurveySession(inmodel);

            if (response.IsSuccessStatusCode)
            {
                var resultContent = await response.Content.ReadAsStringAsync();
                UpdateSurveySessionResponseModel outModel =
                       await Task.Run(() =>
                       {
                           return JsonConvert.DeserializeObject<UpdateSurveySessionResponseModel>(resultContent);
                       });

                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                    ShowErrorMessage(outModel.BaseErrorMessage);
                else if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                    ShowErrorMessage(outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return true;
                // Parsed reply with a shown error or a status other than Success.
                return false;
            }
            else
            {
                return false;
            }
        }
    }
}
