/*
 * Sends the chosen interview slot for an application to the API and reports whether the server
 * accepted it. SlotId and InterviewId are bindable inputs that must be set before InterviewAddSlot
 * is called. That method copies them into the request along with the application id. It checks
 * HTTP success, then an error status or message, then model-state errors, then Success, and
 * returns true only in the last case.
 */
using ApplicantApp.Helpers;
using ApplicantApp.Services.ApiModels.Application;
using ApplicantApp.Services.ApiModels.Timeline;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    public class InterviewsSlotViewModel : BaseViewModel
    {
        private Guid slotId;
        /// <summary>
        /// Interview ids sent with the slot; null until assigned.
        /// </summary>
        private Guid[] interviewId;

        public Guid SlotId
        {
            get { return slotId; }
            set
            {
                // Guid is a value type, so equal ids skip the notification.
                if (slotId == value)
                    return;

                slotId = value;

                OnPropertyChanged(nameof(SlotId));
            }
        }

        public Guid[] InterviewId
        {
            get
            {
                return interviewId;
            }
            set
            {
                // Arrays use reference equality here: assigning a new array with the same ids
                // still raises PropertyChanged.
                if (object.Equals(InterviewId, value))
                    return;

                interviewId = value;

                OnPropertyChanged(nameof(InterviewId));
            }
        }

        public InterviewsSlotViewModel()
        {
        }


        public async Task<bool> InterviewAddSlot(Guid applicationId)
        {
            // SlotId and InterviewId are read at call time; changing them afterwards does not
            // affect a request already sent.
            var response = await ApiManager.InterviewAddSlot(
                                    new AddOrUpdateInterviewSlotRequestModel()
                                    {
                                        ApplicationId = applicationId,
                                        SlotId = SlotId,
                                        InterviewId = InterviewId,
                                    });

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // Only the base status and error fields of the parsed response are read.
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
                else if(model.BaseResponseModelStatus == ApplicantApp.Services.ApiModels.BaseResponseModelStatus.Success)
                {
                    // Success stores nothing; the caller learns the outcome only from the returned
                    // bool.
                    return true;
                }
            }

            // Reached on an HTTP failure, either error branch, or a status that is neither Error
            // nor Success.
            return false;
        }
    }
}
