/*
 * Loads and changes an applicant's preboarding data through ApiManager: the horizontal stage
 * summary, table picture, onboarding buddy, business card and required-document list, plus
 * uploading or deleting one required document. Each method builds a request model from the
 * application id, awaits the matching ApiManager call, and reads the body only when the HTTP
 * status is successful, parsing it with Json.NET on a pool thread. The parsed body is checked in a
 * fixed order: error status or error text first, then model-state errors, then an explicit Success
 * status. Fetched models other than the stage summary go into properties whose setters raise
 * Notify with a matching update type, so a view listening for those updates refreshes after a
 * successful fetch.
 */
using System;
using System.Threading.Tasks;
using ApplicantApp.Services;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Timeline;
using Newtonsoft.Json;
using System.Linq;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    /// <summary>
    /// Declares none of Notify, ShowErrorMessage or ApiManager itself; all three are used as
    /// members reached through its base class.
    /// </summary>
    public class PreboardingPartialViewViewModel : ApplicationProcessPartialViewViewModel
    {
        private bool _UsePhoneOnBusinessCard;
        public bool UsePhoneOnBusinessCard
        {
            get => _UsePhoneOnBusinessCard;
            // Returns early on an unchanged value, so assigning the same flag twice raises the
            // UsePhoneOnBusinessCard update only once.
            set
            {
                if (_UsePhoneOnBusinessCard == value)
                    return;

                _UsePhoneOnBusinessCard = value;
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.UsePhoneOnBusinessCard);
            }
        }

        private GetPreboardingRequiredDocumentListResponseModel _RequiredDocuments;
        public GetPreboardingRequiredDocumentListResponseModel RequiredDocuments
        {
            get => _RequiredDocuments;
            set
            {
                // object.Equals treats two nulls as equal, so assigning null when already null
                // sends nothing; two distinct model instances count as a change unless the model
                // type overrides Equals.
                if (Equals(_RequiredDocuments, value))
                    return;

                _RequiredDocuments = value;
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.RequiredDocuments);
            }
        }

        /// <summary>
        /// Backing field for the buddy returned by GetOnBoardingBuddy; filled only on a successful
        /// response.
        /// </summary>
        private GetOnBoardingBuddyResponseModel _OnBoardingBudy;

        public GetOnBoardingBuddyResponseModel OnBoardingBudy
        {
            get => _OnBoardingBudy;
            set
            {
                if (Equals(_OnBoardingBudy, value))
                    return;

                _OnBoardingBudy = value;
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.OnBoardingBudy);
            }
        }

        private GetApplicantTablePictureResponseModel _TablePicture;
        public GetApplicantTablePictureResponseModel TablePicture
        {
            get => _TablePicture;
            set
            {
                if (Equals(_TablePicture, value))
                    return;

                _TablePicture = value;
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.TablePicture);
            }
        }

        private GetApplicantBusinessCardResponseModel _BusinessCard;
        public GetApplicantBusinessCardResponseModel BusinessCard
        {
            get => _BusinessCard;
            set
            {
                if (Equals(_BusinessCard, value))
                    return;

                _BusinessCard = value;
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.BusinessCard);
            }
        }


        /// <summary>
        /// Does no setup; every model property starts null and the flag false until a fetch or a
        /// caller assigns them.
        /// </summary>
        public PreboardingPartialViewViewModel()
        {

        }


        /// <summary>
        /// Unlike the other fetches it stores nothing and raises no update; the caller gets the
        /// parsed model on success and null on every failure path.
        /// </summary>
        public async Task<GetHorizontalPreboardingStageResponseModel> GetHorizontalPreboardingStage(Guid applicationId)
        {
            var request = new GetHorizontalPreboardingStageRequestModel();
            request.ApplicationId = applicationId;

            var httpResponse = await ApiManager.GetHorizontalPreboardingStage(request);
            // A non-success HTTP status skips parsing entirely and shows no message; the method
            // falls straight to returning null.
            if (httpResponse.IsSuccessStatusCode)
            {
                var response = await httpResponse.Content.ReadAsStringAsync();
                // Task.Run keeps the Json.NET parse off the calling thread; awaiting it resumes
                // with the deserialized model.
                var model = await Task.Run(() => JsonConvert.DeserializeObject<GetHorizontalPreboardingStageResponseModel>(response));

                // This branch is taken first, even when the status says Success, if
                // BaseErrorMessage has any text; the message is passed to ShowErrorMessage as it
                // came.
                if (model.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(model.BaseErrorMessage))
                {
                    ShowErrorMessage(model.BaseErrorMessage);
                }
                else if (model.ModelStateErrors != null && model.ModelStateErrors.Any())
                {
                    // Only one message is shown: the first message list in the dictionary's
                    // enumeration order, and the first message in that list.
                    ShowErrorMessage(model.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (model.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    return model;
                }
            }
            return null;
        }


        /// <summary>
        /// Returns true only after storing the model in TablePicture, which raises the TablePicture
        /// update; each failure path returns false and keeps the previous picture.
        /// </summary>
        public async Task<bool> GetApplicantTablePicture(Guid applicationId)
        {
            var request = new GetApplicantTablePictureRequestModel();
            request.ApplicationId = applicationId;

            var httpResponse = await ApiManager.GetApplicantTablePicture(request);
            if (httpResponse.IsSuccessStatusCode)
            {
                var response = await httpResponse.Content.ReadAsStringAsync();
                var model = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicantTablePictureResponseModel>(response));

                if (model.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(model.BaseErrorMessage))
                {
                    ShowErrorMessage(model.BaseErrorMessage);
                }
                else if (model.ModelStateErrors != null && model.ModelStateErrors.Any())
                {
                    ShowErrorMessage(model.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (model.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    // Assigning through the property rather than the field is what raises the
                    // update the view listens for.
                    TablePicture = model;
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Same flow as GetApplicantTablePicture, but a success lands in OnBoardingBudy and raises
        /// the OnBoardingBudy update.
        /// </summary>
        public async Task<bool> GetOnBoardingBuddy(Guid applicationId)
        {
            var request = new GetOnBoardingBuddyRequestModel();
            request.ApplicationId = applicationId;

            var httpResponse = await ApiManager.GetOnBoardingBuddy(request);
            if (httpResponse.IsSuccessStatusCode)
            {
                var response = await httpResponse.Content.ReadAsStringAsync();
                var model = await Task.Run(() => JsonConvert.DeserializeObject<GetOnBoardingBuddyResponseModel>(response));

                if (model.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(model.BaseErrorMessage))
                {
                    ShowErrorMessage(model.BaseErrorMessage);
                }
                else if (model.ModelStateErrors != null && model.ModelStateErrors.Any())
                {
                    ShowErrorMessage(model.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (model.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    OnBoardingBudy = model;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same flow as the other fetches; on success the card goes into BusinessCard, raising the
        /// BusinessCard update. The UsePhoneOnBusinessCard flag is not part of this request.
        /// </summary>
        public async Task<bool> GetApplicantBusinessCard(Guid applicationId)
        {
            var request = new GetApplicantBusinessCardRequestModel();
            request.ApplicationId = applicationId;

            var httpResponse = await ApiManager.GetApplicantBusinessCard(request);
            if (httpResponse.IsSuccessStatusCode)
            {
                var response = await httpResponse.Content.ReadAsStringAsync();
                var model = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicantBusinessCardResponseModel>(response));

                if (model.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(model.BaseErrorMessage))
                {
                    ShowErrorMessage(model.BaseErrorMessage);
                }
                else if (model.ModelStateErrors != null && model.ModelStateErrors.Any())
                {
                    ShowErrorMessage(model.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (model.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    BusinessCard = model;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Refreshes RequiredDocuments; this is the only method here that replaces the list, so it
        /// has to be called again to show the effect of a create or delete.
        /// </summary>
        public async Task<bool> GetPreboardingRequiredDocumentList(Guid applicationId)
        {
            var request = new GetPreboardingRequiredDocumentListRequestModel();
            request.ApplicationId = applicationId;

            var httpResponse = await ApiManager.GetPreboardingRequiredDocumentList(request);
            if (httpResponse.IsSuccessStatusCode)
            {
                var response = await httpResponse.Content.ReadAsStringAsync();
                var model = await Task.Run(() => JsonConvert.DeserializeObject<GetPreboardingRequiredDocumentListResponseModel>(response));

                if (model.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(model.BaseErrorMessage))
                {
                    ShowErrorMessage(model.BaseErrorMessage);
                }
                else if (model.ModelStateErrors != null && model.ModelStateErrors.Any())
                {
                    ShowErrorMessage(model.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (model.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    RequiredDocuments = model;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uploads one file for the required-document slot named by applicationRequiredDocumentId,
        /// sending its content as a base64 string with its file name and MIME type.
        /// </summary>
        public async Task<bool> CreatePreboardingRequiredDocument(Guid applicationId, Guid applicationRequiredDocumentId, string base64String, string fileName, string mimeType)
        {
            CreatePreboardingRequiredDocumentRequestModel model = new CreatePreboardingRequiredDocumentRequestModel();
            model.ApplicationId = applicationId;
            model.ApplicationRequiredDocumentId = applicationRequiredDocumentId;
            model.FileName = fileName;
            model.Base64String = base64String;
            model.MimeType = mimeType;

            // The whole base64 payload travels in this one request model, so the request grows
            // with the file size.
            var httpResponse = await ApiManager.CreatePreboardingRequiredDocument(model);
            if (httpResponse.IsSuccessStatusCode)
            {
                var response = await httpResponse.Content.ReadAsStringAsync();
                var responseModel = await Task.Run(() => JsonConvert.DeserializeObject<CreatePreboardingRequiredDocumentResponseModel>(response));

                if (responseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(responseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(responseModel.BaseErrorMessage);
                }
                else if (responseModel.ModelStateErrors != null && responseModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(responseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (responseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the document held in one required-document slot; like the upload it returns true
        /// only for an explicit Success status and changes no local property.
        /// </summary>
        public async Task<bool> DeletePreboardingRequiredDocument(Guid applicationId, Guid applicationRequiredDocumentId)
        {
            var model = new DeletePreboardingRequiredDocumentRequestModel();
            model.ApplicationId = applicationId;
            model.ApplicationRequiredDocumentId = applicationRequiredDocumentId;

            var httpResponse = await ApiManager.DeletePreboardingRequiredDocument(model);
            if (httpResponse.IsSuccessStatusCode)
            {
                var response = await httpResponse.Content.ReadAsStringAsync();
                var responseModel = await Task.Run(() => JsonConvert.DeserializeObject<DeletePreboardingRequiredDocumentResponseModel>(response));

                if (responseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(responseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(responseModel.BaseErrorMessage);
                }
                else if (responseModel.ModelStateErrors != null && responseModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(responseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (responseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    return true;
                }
            }
            // False covers an HTTP failure, an error reply and a reply with no Success status
            // alike, so the caller cannot tell them apart from the result.
            return false;
        }

    }
}
