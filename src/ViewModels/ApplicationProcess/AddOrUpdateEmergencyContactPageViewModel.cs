/*
 * Holds an applicant's emergency contact fields and a list of phone-code picker items, and loads
 * and saves the contact through ApiManager. GetCountryCodes fills CountryCodes from the local
 * cache entry keyed "Countries" when present. Otherwise it loads them from the countries API and
 * then stores the fetched list under that key, so later calls read the cache.
 * GetApplicantEmergencyContact keeps the whole response in EmergencyContactResponseModel, and
 * UpdateApplicantEmergencyContact sends the four string properties plus SelectedCountryCode. The
 * API methods share one pattern: read the body only on an HTTP success code, deserialize on a
 * thread-pool task, show the base error or the first model-state message, and report success only
 * for a Success status.
 */
using ApplicantApp.Helpers;
using ApplicantApp.Models;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Timeline.Evaluation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    public class AddOrUpdateEmergencyContactPageViewModel : BaseViewModel
    {
        private string emergencyName;
        private string emergencySurname;
        private string emergencyPhoneNumber;
        private string emergencyRelationLevel;
        /// <summary>
        /// CountryId is bindable but not read by any method of this class; the update request takes
        /// its country from SelectedCountryCode instead.
        /// </summary>
        private Guid countryId;
        private Guid? selectedCountryCode;
        private List<IPicker> countryCodes;
        private GetApplicantEmergencyContactResponseModel emergencyContactResponseModel;

        public string EmergencyName
        {
            get => emergencyName;
            set
            {
                if (string.Equals(emergencyName, value, StringComparison.Ordinal))
                    return;

                emergencyName = value;
                OnPropertyChanged(nameof(EmergencyName));
            }
        }
        public string EmergencySurname
        {
            get => emergencySurname;
            set
            {
                if (string.Equals(emergencySurname, value, StringComparison.Ordinal))
                    return;

                emergencySurname = value;
                OnPropertyChanged(nameof(EmergencySurname));
            }
        }
        public string EmergencyPhoneNumber
        {
            get => emergencyPhoneNumber;
            set
            {
                // An exact ordinal match skips the event, so "+1 555" and "+1555" count as
                // different values and each raises one.
                if (string.Equals(emergencyPhoneNumber, value, StringComparison.Ordinal))
                    return;

                emergencyPhoneNumber = value;
                OnPropertyChanged(nameof(EmergencyPhoneNumber));
            }
        }
        public string EmergencyRelationLevel
        {
            get => emergencyRelationLevel;
            set
            {
                if (string.Equals(emergencyRelationLevel, value, StringComparison.Ordinal))
                    return;

                emergencyRelationLevel = value;
                OnPropertyChanged(nameof(EmergencyRelationLevel));
            }
        }
        public Guid CountryId
        {
            get => countryId;
            set
            {
                if (countryId == value)
                    return;

                countryId = value;
                OnPropertyChanged(nameof(CountryId));
            }
        }
        public Guid? SelectedCountryCode
        {
            get => selectedCountryCode;
            set
            {
                // Compares through the getter; Nullable.Equals treats two nulls as equal and null
                // against any Guid as different, so clearing a selection raises one event.
                if (Nullable.Equals(SelectedCountryCode, value))
                    return;

                selectedCountryCode = value;
                OnPropertyChanged(nameof(SelectedCountryCode));
            }
        }

        public List<IPicker> CountryCodes
        {
            get => countryCodes;
            set
            {
                // List<T> does not override Equals, so this is a reference check: any new list
                // raises the event, while filling the same list in place raises none.
                if (Equals(CountryCodes, value))
                    return;

                countryCodes = value;
                OnPropertyChanged(nameof(CountryCodes));
            }
        }

        /// <summary>
        /// Set only by GetApplicantEmergencyContact after a Success response; the string properties
        /// and SelectedCountryCode are not filled from it in this class.
        /// </summary>
        public GetApplicantEmergencyContactResponseModel EmergencyContactResponseModel
        {
            get => emergencyContactResponseModel;
            set
            {
                if (Equals(emergencyContactResponseModel, value))
                    return;

                emergencyContactResponseModel = value;
                OnPropertyChanged(nameof(EmergencyContactResponseModel));
            }
        }

        public AddOrUpdateEmergencyContactPageViewModel()
        {

        }

        public async Task GetCountryCodes()
        {
            // A stored cache item skips the network entirely; this method never refreshes or
            // removes it, so the cached list serves every later call.
            var countries = await App.Database.GetCacheItemAsync("Countries");

            if (countries != null)
            {
                var countiresList = JsonConvert.DeserializeObject<List<Country>>(countries.Value);

                // The new list is assigned before it is filled, so its change event fires while it
                // is still empty and the Add calls below raise no further event.
                CountryCodes = new List<IPicker>();

                foreach (Country item in countiresList)
                {
                    // Each picker item shows the phone code and carries the country id; a country
                    // whose PhoneCode is "+44" becomes Text "+44" with Value set to that country's
                    // Id.
                    var tempCountry = new PickerItemModel<Guid>()
                    {
                        Text = item.PhoneCode,
                        Value = item.Id
                    };
                    CountryCodes.Add(tempCountry);
                }
            }
            else
            {
                var getCountries = await ApiManager.GetCountries(new GetCountriesRequestModel() { PageCount = 0, PageNumber = 0 });

                if (getCountries.IsSuccessStatusCode)
                {
                    var response = await getCountries.Content.ReadAsStringAsync();

                    GetCountriesResponseModel getCountriesResponseModel = await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<GetCountriesResponseModel>(response);
                    });

                    // Failures here only show a message and return, leaving CountryCodes as it was
                    // (null on a fresh instance) and nothing cached.
                    if (getCountriesResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(getCountriesResponseModel.BaseErrorMessage))
                    {
                        ShowErrorMessage(getCountriesResponseModel.BaseErrorMessage);
                        return;
                    }

                    if (getCountriesResponseModel.ModelStateErrors != null && getCountriesResponseModel.ModelStateErrors.Any())
                    {
                        ShowErrorMessage(getCountriesResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                        return;
                    }

                    // An empty country list is treated like a silent failure: nothing is built or
                    // cached, so the next call asks the API again.
                    if (getCountriesResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success && getCountriesResponseModel.Countries.Any())
                    {
                        CountryCodes = new List<IPicker>();

                        foreach (Country item in getCountriesResponseModel.Countries)
                        {
                            var tempCountry = new PickerItemModel<Guid>()
                            {
                                Text = item.PhoneCode,
                                Value = item.Id
                            };
                            CountryCodes.Add(tempCountry);
                        }

                        // The raw Country objects are cached rather than the picker items, which
                        // is why the cache branch deserializes List<Country> and maps them again.
                        await App.Database.SaveCacheItemAsync(new CacheItem() { Key = "Countries", Value = JsonConvert.SerializeObject(getCountriesResponseModel.Countries) });
                    }
                }
            }
        }


        /// <summary>
        /// GetApplicantEmergencyContact
        /// </summary>
        /// <returns>success</returns>
        public async Task<bool> GetApplicantEmergencyContact()
        {
            var getApplicantEmergencyContact = await ApiManager.GetApplicantEmergencyContact();

            if (getApplicantEmergencyContact.IsSuccessStatusCode)
            {
                var response = await getApplicantEmergencyContact.Content.ReadAsStringAsync();

                GetApplicantEmergencyContactResponseModel getApplicantEmergencyContactResponseModel = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<GetApplicantEmergencyContactResponseModel>(response);
                });

                // Same order as the other calls: a base error wins over model-state errors, and an
                // Error status with an empty message still stops here.
                if (getApplicantEmergencyContactResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(getApplicantEmergencyContactResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(getApplicantEmergencyContactResponseModel.BaseErrorMessage);
                    return false;
                }

                if (getApplicantEmergencyContactResponseModel.ModelStateErrors != null && getApplicantEmergencyContactResponseModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(getApplicantEmergencyContactResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                if (getApplicantEmergencyContactResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    // The method returns true without inspecting the content of the stored
                    // response.
                    this.EmergencyContactResponseModel =  getApplicantEmergencyContactResponseModel;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// UpdateApplicantEmergencyContact
        /// </summary>
        /// <returns>success</returns>
        public async Task<bool> UpdateApplicantEmergencyContact()
        {
            // A null SelectedCountryCode is sent as Guid.Empty; the four string fields are sent as
            // they stand, with no check here.
            UpdateApplicantEmergencyContactRequestModel updateApplicantEmergencyContactRequestModel = new UpdateApplicantEmergencyContactRequestModel()
            {
                EmergencyName = EmergencyName,
                EmergencySurname = EmergencySurname,
                EmergencyPhoneNumber = EmergencyPhoneNumber,
                EmergencyRelationLevel = EmergencyRelationLevel,
                CountryId = SelectedCountryCode ?? Guid.Empty
            };

            var updateApplicantEmergencyContact = await ApiManager.UpdateApplicantEmergencyContact(updateApplicantEmergencyContactRequestModel);

            // A non-success HTTP status returns false without any message, unlike the error
            // branches below.
            if (updateApplicantEmergencyContact.IsSuccessStatusCode)
            {
                var response = await updateApplicantEmergencyContact.Content.ReadAsStringAsync();

                UpdateApplicantEmergencyContactResponseModel updateApplicantEmergencyContactResponseModel = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<UpdateApplicantEmergencyContactResponseModel>(response);
                });

                if (updateApplicantEmergencyContactResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(updateApplicantEmergencyContactResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(updateApplicantEmergencyContactResponseModel.BaseErrorMessage);
                    return false;
                }

                if (updateApplicantEmergencyContactResponseModel.ModelStateErrors != null && updateApplicantEmergencyContactResponseModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(updateApplicantEmergencyContactResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                // Only Success returns true; a status that is neither Success nor Error, with no
                // errors, returns false silently, and no property changes on either path.
                if (updateApplicantEmergencyContactResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return true;
            }

            return false;
        }
    }
}
