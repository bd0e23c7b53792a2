/*
 * View model for adding, editing and deleting one referee of an application. The form fields are
 * bindable properties that notify only on a real change; AddReference and UpdateReference copy
 * them into their requests, and UpdateReference and DeleteReference also send
 * ApplicantReferenceId. GetCountryCodes fills the phone-code picker from the local "Countries"
 * cache or, when nothing is cached, from the server, and then caches the server list. GetReference
 * and the three write calls check the reply through IsSuccess, which shows the first error; a
 * non-success HTTP status ends any call without a message.
 */
using ApplicantApp.Helpers;
using ApplicantApp.Models;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Timeline;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    /// <summary>
    /// View model for the referee form of an application; the phone country is chosen from
    /// CountryCodes and sent as a country id.
    /// </summary>
    public class AddOrUpdateApplicantReferencePageViewModel : BaseViewModel
    {
        private string firstnameText;
        private string lastnameText;
        private string mobilePhoneText;
        private string workingCompanyAndUnitText;
        private string titleText;
        /// <summary>
        /// Null until a country is picked; the requests then send Guid.Empty as CountryId.
        /// </summary>
        private Guid? selectedCountryCode;
        /// <summary>
        /// Identifies the referee for update and delete, so it has to be set before either call.
        /// </summary>
        private Guid applicantReferenceId;
        /// <summary>
        /// Starts as an empty list so the picker has a non-null source before GetCountryCodes
        /// finishes.
        /// </summary>
        private List<IPicker> countryCodes = new List<IPicker>();
        /// <summary>
        /// Starts as a new model so bindings on its members have an object before GetReference
        /// fills it.
        /// </summary>
        private ReferrerEmployeeItemModel applicantReference = new ReferrerEmployeeItemModel();

        /// <summary>
        /// Like the other text properties, it compares ordinally, so a change of letter case raises
        /// a notification while identical text does not.
        /// </summary>
        public string FirstnameText
        {
            get => firstnameText;
            set
            {
                if (string.Equals(firstnameText, value, StringComparison.Ordinal))
                    return;

                firstnameText = value;
                OnPropertyChanged(nameof(FirstnameText));
            }
        }
        public string LastnameText
        {
            get => lastnameText;
            set
            {
                if (string.Equals(lastnameText, value, StringComparison.Ordinal))
                    return;

                lastnameText = value;
                OnPropertyChanged(nameof(LastnameText));
            }
        }
        public string MobilePhoneText
        {
            get => mobilePhoneText;
            set
            {
                if (string.Equals(mobilePhoneText, value, StringComparison.Ordinal))
                    return;

                mobilePhoneText = value;
                OnPropertyChanged(nameof(MobilePhoneText));
            }
        }
        public string WorkingCompanyAndUnitText
        {
            get => workingCompanyAndUnitText;
            set
            {
                if (string.Equals(workingCompanyAndUnitText, value, StringComparison.Ordinal))
                    return;

                workingCompanyAndUnitText = value;
                OnPropertyChanged(nameof(WorkingCompanyAndUnitText));
            }
        }
        public string TitleText
        {
            get => titleText;
            set
            {
                if (string.Equals(titleText, value, StringComparison.Ordinal))
                    return;

                titleText = value;
                OnPropertyChanged(nameof(TitleText));
            }
        }
        public Guid? SelectedCountryCode
        {
            get => selectedCountryCode;
            set
            {
                // Two nulls count as equal, so clearing an already cleared selection raises
                // nothing.
                if (Nullable.Equals(selectedCountryCode, value))
                    return;

                selectedCountryCode = value;
                OnPropertyChanged(nameof(SelectedCountryCode));
            }
        }
        public Guid ApplicantReferenceId
        {
            get => applicantReferenceId;
            set
            {
                if (applicantReferenceId == value)
                    return;

                applicantReferenceId = value;
                OnPropertyChanged(nameof(ApplicantReferenceId));
            }
        }
        public List<IPicker> CountryCodes
        {
            get => countryCodes;
            set
            {
                // List<T> compares by reference here, so assigning a new list always notifies even
                // with the same items, while reassigning the same instance does not.
                if (Equals(countryCodes, value))
                    return;

                countryCodes = value;
                OnPropertyChanged(nameof(CountryCodes));
            }
        }
        public ReferrerEmployeeItemModel ApplicantReference
        {
            get => applicantReference;
            set
            {
                if (Equals(applicantReference, value))
                    return;

                applicantReference = value;
                OnPropertyChanged(nameof(ApplicantReference));
            }
        }

        /// <summary>
        /// Loads phone codes from the local cache first and only asks the server when no
        /// "Countries" cache item exists.
        /// </summary>
        public async Task GetCountryCodes()
        {
            // A cached item is used as it is, so the server list is fetched only while no such
            // item exists.
            var countries = await App.Database.GetCacheItemAsync("Countries");
            List<Country> countryList;

            if (countries != null)
            {
                // The cache value is the JSON array of Country written by the save below.
                countryList = JsonConvert.DeserializeObject<List<Country>>(countries.Value);
            }
            else
            {
                var getCountries = await ApiManager.GetCountries(new GetCountriesRequestModel() { PageCount = 0, PageNumber = 0 });

                // On an HTTP failure CountryCodes keeps its previous list and no message is shown.
                if (!getCountries.IsSuccessStatusCode)
                    return;

                var response = await getCountries.Content.ReadAsStringAsync();

                // Deserialization runs on a thread-pool thread rather than the calling one.
                GetCountriesResponseModel getCountriesResponseModel = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<GetCountriesResponseModel>(response);
                });

                // A non-empty BaseErrorMessage counts as an error even when the status is not
                // Error.
                if (getCountriesResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(getCountriesResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(getCountriesResponseModel.BaseErrorMessage);
                    return;
                }

                if (getCountriesResponseModel.ModelStateErrors != null && getCountriesResponseModel.ModelStateErrors.Any())
                {
                    // Only the first message of the first model-state entry is shown.
                    ShowErrorMessage(getCountriesResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return;
                }

                // An empty list or a non-Success reply is neither cached nor shown, so the next
                // call asks the server again.
                if (getCountriesResponseModel.BaseResponseModelStatus != BaseResponseModelStatus.Success || !getCountriesResponseModel.Countries.Any())
                    return;

                countryList = getCountriesResponseModel.Countries;
                // Saved only after all checks pass, so a failed reply never lands in the cache.
                await App.Database.SaveCacheItemAsync(new CacheItem() { Key = "Countries", Value = JsonConvert.SerializeObject(countryList) });
            }

            // The picker shows the phone code while the value carried is the country id.
            CountryCodes = countryList.Select(x => (IPicker)new PickerItemModel<Guid>() { Text = x.PhoneCode, Value = x.Id }).ToList();
        }

        /// <summary>
        /// GetApplicantReferenceDetail: fills ApplicantReference.
        /// </summary>
        /// <returns>success</returns>
        public async Task<bool> GetReference(Guid applicationId, Guid referenceId)
        {
            var getReference = await ApiManager.GetApplicantReferenceDetail(new GetApplicantReferenceDetailRequestModel()
            {
                ApplicationId = applicationId,
                ApplicantReferenceId = referenceId
            });

            // A non-success HTTP status returns false without a message and leaves
            // ApplicantReference unchanged.
            if (getReference.IsSuccessStatusCode)
            {
                var response = await getReference.Content.ReadAsStringAsync();

                GetApplicantReferenceDetailResponseModel getApplicantReferenceDetailResponseModel = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<GetApplicantReferenceDetailResponseModel>(response);
                });

                if (!IsSuccess(getApplicantReferenceDetailResponseModel))
                    return false;

                // Replaces the model as a whole, raising a change notification unless Equals
                // reports the same model.
                ApplicantReference = getApplicantReferenceDetailResponseModel.ApplicantReference;
                return true;
            }

            return false;
        }

        /// <summary>
        /// CreateApplicantReference
        /// </summary>
        /// <returns>success</returns>
        public async Task<bool> AddReference(Guid applicationId)
        {
            // The request is built from the form properties; when no country is chosen, Guid.Empty
            // is sent.
            var createReference = await ApiManager.CreateApplicantReference(new CreateApplicantReferenceRequestModel()
            {
                Name = FirstnameText,
                SurName = LastnameText,
                CellPhone = MobilePhoneText,
                CompanyName = WorkingCompanyAndUnitText,
                Position = TitleText,
                CountryId = SelectedCountryCode ?? Guid.Empty,
                ApplicationId = applicationId
            });

            if (createReference.IsSuccessStatusCode)
            {
                var response = await createReference.Content.ReadAsStringAsync();
                // The reply body goes through IsSuccess, which also shows any server error.
                return IsSuccess(await Task.Run(() => JsonConvert.DeserializeObject<CreateApplicantReferenceResponseModel>(response)));
            }

            return false;
        }

        /// <summary>
        /// UpdateApplicantReference: saves the form over the reference ApplicantReferenceId.
        /// </summary>
        /// <returns>success</returns>
        public async Task<bool> UpdateReference(Guid applicationId)
        {
            // Sends the same fields as AddReference, plus ApplicantReferenceId, which names the
            // referee to overwrite.
            var updateReference = await ApiManager.UpdateApplicantReference(new UpdateApplicantReferenceRequestModel()
            {
                ApplicantReferenceId = ApplicantReferenceId,
                Name = FirstnameText,
                SurName = LastnameText,
                CellPhone = MobilePhoneText,
                CompanyName = WorkingCompanyAndUnitText,
                Position = TitleText,
                CountryId = SelectedCountryCode ?? Guid.Empty,
                ApplicationId = applicationId
            });

            if (updateReference.IsSuccessStatusCode)
            {
                var response = await updateReference.Content.ReadAsStringAsync();
                return IsSuccess(await Task.Run(() => JsonConvert.DeserializeObject<UpdateApplicantReferenceResponseModel>(response)));
            }

            return false;
        }

        /// <summary>
        /// DeleteApplicantReference: removes the reference ApplicantReferenceId.
        /// </summary>
        /// <returns>success</returns>
        public async Task<bool> DeleteReference(Guid applicationId)
        {
            // Only the two ids are sent; the form fields play no part.
            var deleteReference = await ApiManager.DeleteApplicantReference(new DeleteApplicantReferenceRequestModel()
            {
                ApplicantReferenceId = ApplicantReferenceId,
                ApplicationId = applicationId
            });

            if (deleteReference.IsSuccessStatusCode)
            {
                var response = await deleteReference.Content.ReadAsStringAsync();
                return IsSuccess(await Task.Run(() => JsonConvert.DeserializeObject<DeleteApplicantReferenceResponseModel>(response)));
            }

            return false;
        }

        /// <summary>
        /// Shows the server's error, if any; true only for a Success status.
        /// </summary>
        private bool IsSuccess(BaseResponseModel responseModel)
        {
            // An Error status or any message fails the call; with an Error status and no message,
            // ShowErrorMessage gets a null or empty text.
            if (responseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(responseModel.BaseErrorMessage))
            {
                ShowErrorMessage(responseModel.BaseErrorMessage);
                return false;
            }

            if (responseModel.ModelStateErrors != null && responseModel.ModelStateErrors.Any())
            {
                // With several invalid fields, only the first key's first message is shown.
                ShowErrorMessage(responseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                return false;
            }

            // A status that is neither Error nor Success, with no messages, fails without showing
            // anything.
            return responseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success;
        }
    }
}
