/*
 * View model of the spouse form: GetApplicantSpouse loads the four fields from the server, and
 * UpdateApplicantSpouse sends them back after turning the nullable answers into plain booleans.
 * Both calls check the reply in the same order (Error status or message, then model-state errors,
 * then Success) and show the first error they meet. An HTTP failure ends either call without a
 * message.
 */
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Timeline.Evaluation;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    /// <summary>
    /// View model for the spouse form of the signed-in applicant; the working answers stay null
    /// until loaded or chosen, so the page can tell an unanswered question from "No".
    /// </summary>
    public class AddOrUpdateApplicantSpousePageViewModel : BaseViewModel
    {
        private string spouseName;
        private string spouseSurname;
        /// <summary>
        /// Null means the working question has not been answered.
        /// </summary>
        private bool? isSpouseWorking;
        // Starts unticked, so the page's checkbox toggle (!value) has a value to flip.
        private bool? isSpouseWelvetoEmployee = false;

        /// <summary>
        /// Like the other setters, it raises a change only when the value really changes.
        /// </summary>
        public string SpouseName
        {
            get => spouseName;
            set
            {
                if (string.Equals(spouseName, value, StringComparison.Ordinal))
                    return;

                spouseName = value;
                OnPropertyChanged(nameof(SpouseName));
            }
        }
        public string SpouseSurname
        {
            get => spouseSurname;
            set
            {
                if (string.Equals(spouseSurname, value, StringComparison.Ordinal))
                    return;

                spouseSurname = value;
                OnPropertyChanged(nameof(SpouseSurname));
            }
        }
        public bool? IsSpouseWorking
        {
            get => isSpouseWorking;
            set
            {
                // Lifted comparison: null equals only null, so moving from null to false still
                // notifies.
                if (isSpouseWorking == value)
                    return;

                isSpouseWorking = value;
                OnPropertyChanged(nameof(IsSpouseWorking));
            }
        }
        public bool? IsSpouseWelvetoEmployee
        {
            get => isSpouseWelvetoEmployee;
            set
            {
                if (isSpouseWelvetoEmployee == value)
                    return;

                isSpouseWelvetoEmployee = value;
                OnPropertyChanged(nameof(IsSpouseWelvetoEmployee));
            }
        }

        /// <summary>
        /// GetApplicantSpouse: fills the four spouse fields.
        /// </summary>
        public async Task GetApplicantSpouse()
        {
            // The request carries no argument; which applicant is read is left to ApiManager.
            var getApplicantSpouse = await ApiManager.GetApplicantSpouse();

            if (getApplicantSpouse.IsSuccessStatusCode)
            {
                var response = await getApplicantSpouse.Content.ReadAsStringAsync();

                GetApplicantSpouseResponseModel getApplicantSpouseResponseModel = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<GetApplicantSpouseResponseModel>(response);
                });

                // On any error, the four fields keep their current values.
                if (getApplicantSpouseResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(getApplicantSpouseResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(getApplicantSpouseResponseModel.BaseErrorMessage);
                    return;
                }

                if (getApplicantSpouseResponseModel.ModelStateErrors != null && getApplicantSpouseResponseModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(getApplicantSpouseResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return;
                }

                // Only a Success reply fills the fields; null answers in it overwrite the local
                // ones and bring back the unanswered state.
                if (getApplicantSpouseResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    SpouseName = getApplicantSpouseResponseModel.SpouseName;
                    SpouseSurname = getApplicantSpouseResponseModel.SpouseSurname;
                    IsSpouseWorking = getApplicantSpouseResponseModel.IsSpouseWorking;
                    IsSpouseWelvetoEmployee = getApplicantSpouseResponseModel.IsSpouseWelvetoEmployee;
                }
            }
        }

        /// <summary>
        /// UpdateApplicantSpouse: an unanswered question is sent as false, and a spouse who is not
        /// working (or was removed) is not sent as an employee.
        /// </summary>
        /// <returns>success</returns>
        public async Task<bool> UpdateApplicantSpouse()
        {
            // Example: working unanswered (null) with the employee box ticked sends false for both
            // flags; working true with the employee answer null sends true and false.
            UpdateApplicantSpouseRequestModel updateApplicantSpouseRequestModel = new UpdateApplicantSpouseRequestModel()
            {
                SpouseName = SpouseName,
                SpouseSurname = SpouseSurname,
                IsSpouseWorking = IsSpouseWorking ?? false,
                IsSpouseWelvetoEmployee = IsSpouseWorking == true && IsSpouseWelvetoEmployee == true
            };

            var updateApplicantSpouse = await ApiManager.UpdateApplicantSpouse(updateApplicantSpouseRequestModel);

            if (updateApplicantSpouse.IsSuccessStatusCode)
            {
                var response = await updateApplicantSpouse.Content.ReadAsStringAsync();

                UpdateApplicantSpouseResponseModel updateApplicantSpouseResponseModel = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<UpdateApplicantSpouseResponseModel>(response);
                });

                // An error message takes precedence over the status, so a Success reply that
                // carries a message still returns false.
                if (updateApplicantSpouseResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(updateApplicantSpouseResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(updateApplicantSpouseResponseModel.BaseErrorMessage);
                    return false;
                }

                if (updateApplicantSpouseResponseModel.ModelStateErrors != null && updateApplicantSpouseResponseModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(updateApplicantSpouseResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                // Any other status returns false without a message.
                if (updateApplicantSpouseResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return true;
            }

            return false;
        }
    }
}
