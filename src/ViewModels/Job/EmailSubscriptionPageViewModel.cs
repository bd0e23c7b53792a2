/*
 * Collects a name, surname, email and education status in bindable properties and sends them to
 * the API as an email subscription request. Each setter raises a change notification only when the
 * value really differs, so bound views refresh without redundant events.
 * CreateApplicantEmailSubscription reads the property values at the moment it is called, so they
 * must be set first. It returns the parsed response only when the server reports success;
 * otherwise it shows an error through the base class or returns null.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Helpers;
using ApplicantApp.Services;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Job;
using ApplicantApp.Services.ApiModels.Profile;
using Newtonsoft.Json;

namespace ApplicantApp.ViewModels.Job
{
    public class EmailSubscriptionPageViewModel : BaseViewModel
    {
        #region Properties

        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                // Ordinal comparison treats any difference in case or characters as a new value,
                // and an equal value returns early so no PropertyChanged is raised.
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged();
            }
        }

        private string _surname;

        public string Surname
        {
            get { return _surname; }
            set
            {
                if (string.Equals(_surname, value, StringComparison.Ordinal))
                    return;
                _surname = value;
                OnPropertyChanged();
            }
        }

        private string _email;

        public string Email
        {
            get { return _email; }
            set
            {
                if (string.Equals(_email, value, StringComparison.Ordinal))
                    return;
                _email = value;
                OnPropertyChanged();
            }
        }

        private int _educationStatus;

        public int EducationStatus
        {
            get { return _educationStatus; }
            set
            {
                if (_educationStatus == value)
                    return;
                _educationStatus = value;
                OnPropertyChanged();
            }
        }

        #endregion

        public EmailSubscriptionPageViewModel()
        {
        }

        public async Task<CreateApplicantEmailSubscriptionResponseModel> CreateApplicantEmailSubscription()
        {
            // The request is built from the properties as they stand now, and EducationStatus is
            // sent as a plain int.
            HttpResponseMessage response = await ApiManager.CreateApplicantEmailSubscription(
                new CreateApplicantEmailSubscriptionRequestModel()
                {
                    Name = Name,
                    Surname = Surname,
                    Email = Email,
                    EducationStatus = EducationStatus
                });

            if (response.IsSuccessStatusCode)
            {
                string responseString = await response.Content.ReadAsStringAsync();
                var outModel =
                    await Task.Run(() =>
                        JsonConvert
                            .DeserializeObject<CreateApplicantEmailSubscriptionResponseModel>(responseString));

                // Checks run in this order: an Error status or any base message comes first, then
                // the first model-state message. Only a Success status with neither of these
                // returns the model, and any other status falls through to null with no message.
                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                {
                    ShowErrorMessage(outModel.BaseErrorMessage, null);
                }
                else if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                {
                    // Only the first message of the first model-state entry is shown, so a
                    // response listing two invalid fields shows one message.
                    ShowErrorMessage(outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault(), null);
                }
                else if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    return outModel;
                }
            }

            return null;
        }
    }
}
