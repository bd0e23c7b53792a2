/*
 * Loads and saves an applicant's other personal details: retirement, critical illness and its
 * description, blood type, previous conviction and mandatory duty. It also loads the blood group
 * choices for a picker. GetBloodGroupTypes fills BloodGroups from the local cache, or on a cache
 * miss from the API, and then caches that result. GetApplicantOtherPersonalInformation copies the
 * server values into the bindable properties, and UpdateApplicantOtherPersonalInformation sends
 * those properties back. Every API response goes through the same checks in order: an error status
 * or error message, then model-state errors, then a Success status, which is the only case counted
 * as success.
 */
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using ApplicantApp.Models;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Timeline.Evaluation;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    public class AddOrUpdateOtherPersonalInformationPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Free text tied to HasAnyCriticalIlness; on update it is sent only when that flag is
        /// true.
        /// </summary>
        string criticalIlnessDescription;
        public string CriticalIlnessDescription
        {
            get { return criticalIlnessDescription; }
            set
            {
                // Setters return early on equal values, so OnPropertyChanged fires only on a real
                // change; for the nullable properties null equals null, so setting null twice
                // notifies once.
                if (criticalIlnessDescription == value)
                    return;

                criticalIlnessDescription = value;
                OnPropertyChanged(nameof(CriticalIlnessDescription));
            }
        }

        bool? isRetired;
        public bool? IsRetired
        {
            get { return this.isRetired; }
            set
            {
                if (IsRetired == value)
                    return;

                this.isRetired = value;
                OnPropertyChanged(nameof(IsRetired));
            }
        }

        bool? hasAnyCriticalIlness;
        public bool? HasAnyCriticalIlness
        {
            get { return this.hasAnyCriticalIlness; }
            set
            {
                if (HasAnyCriticalIlness == value)
                    return;

                this.hasAnyCriticalIlness = value;
                OnPropertyChanged(nameof(HasAnyCriticalIlness));
            }
        }

        /// <summary>
        /// Holds the chosen entry's Value from the PickerItemModel&lt;int&gt; items in BloodGroups;
        /// null means no blood type is chosen.
        /// </summary>
        int? bloodType;
        public int? BloodType
        {
            get { return this.bloodType; }
            set
            {
                if (BloodType == value)
                    return;

                this.bloodType = value;
                OnPropertyChanged(nameof(BloodType));
            }
        }

        bool? convictedPreviously;
        public bool? ConvictedPreviously
        {
            get { return this.convictedPreviously; }
            set
            {
                if (ConvictedPreviously == value)
                    return;

                this.convictedPreviously = value;
                OnPropertyChanged(nameof(ConvictedPreviously));
            }
        }

        bool? hasMandotaryDuty;
        public bool? HasMandotaryDuty
        {
            get { return this.hasMandotaryDuty; }
            set
            {
                if (HasMandotaryDuty == value)
                    return;

                this.hasMandotaryDuty = value;
                OnPropertyChanged(nameof(HasMandotaryDuty));
            }
        }

        /// <summary>
        /// Picker source that GetBloodGroupTypes replaces as a whole, built from PicklistItemModel
        /// items that come either from the cache or from the API.
        /// </summary>
        List<IPicker> bloodGroups;
        public List<IPicker> BloodGroups
        {
            get { return bloodGroups; }
            set
            {
                if (bloodGroups == value)
                    return;

                bloodGroups = value;
                OnPropertyChanged(nameof(BloodGroups));
            }
        }

        GetApplicantOtherPersonalInformationResponseModel applicantOtherPersonalInformationResponseModel;
        public GetApplicantOtherPersonalInformationResponseModel ApplicantOtherPersonalInformationResponseModel
        {
            get => applicantOtherPersonalInformationResponseModel;
            set
            {
                if (applicantOtherPersonalInformationResponseModel == value)
                    return;

                applicantOtherPersonalInformationResponseModel = value;
                OnPropertyChanged(nameof(ApplicantOtherPersonalInformationResponseModel));
            }
        }

        public AddOrUpdateOtherPersonalInformationPageViewModel()
        { }

        /// <summary>
        /// A cache hit deserializes the stored JSON into PicklistItemModel items. A miss calls the
        /// API, and on success it fills BloodGroups and saves the list under the same key, so the
        /// next call reads the cache. On failure it shows an error and leaves BloodGroups
        /// unchanged.
        /// </summary>
        public async Task GetBloodGroupTypes()
        {
            // nameof yields the literal "BloodGroups", so this read and the save below share one
            // key as long as both name the same constant.
            var cachedItem = await App.Database.GetCacheItemAsync(nameof(Constants.CacheKeyItems.BloodGroups)).ConfigureAwait(false);
            if (cachedItem != null)
            {
                // The cached text is what the API branch serialized from BloodGroupTypes, so it
                // has to deserialize back as PicklistItemModel items.
                var temp = JsonConvert.DeserializeObject<List<PicklistItemModel>>(cachedItem.Value);
                this.BloodGroups = new List<IPicker>();
                foreach (var item in temp)
                {
                    this.BloodGroups.Add(new PickerItemModel<int>
                    {
                        Text = item.Text,
                        Value = item.Value
                    });
                }
            }
            else
            {
                // Reached only when no cache item exists; a non-success HTTP status ends the
                // method with no message and no change to BloodGroups.
                var httpResponse = await ApiManager.GetBloodGroupTypes().ConfigureAwait(false);
                if (httpResponse.IsSuccessStatusCode)
                {
                    var response = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // Task.Run moves the JSON parsing onto the thread pool, off the calling
                    // thread.
                    var getBloodGroupTypesResponseModel = await Task.Run(() => JsonConvert.DeserializeObject<GetBloodGroupTypesResponseModel>(response)).ConfigureAwait(false);
                    // Either an Error status or any non-empty BaseErrorMessage counts as failure,
                    // so a Success status that carries a message is still rejected.
                    if (getBloodGroupTypesResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(getBloodGroupTypesResponseModel.BaseErrorMessage))
                    {
                        ShowErrorMessage(getBloodGroupTypesResponseModel.BaseErrorMessage);
                        return;
                    }

                    if (getBloodGroupTypesResponseModel.ModelStateErrors != null && getBloodGroupTypesResponseModel.ModelStateErrors.Any())
                    {
                        // Only the first message of the first model-state entry is shown; the rest
                        // are dropped.
                        ShowErrorMessage(getBloodGroupTypesResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                        return;
                    }

                    // A status that is neither Error nor Success falls through, so the list is not
                    // filled and nothing is cached.
                    if (getBloodGroupTypesResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    {
                        this.BloodGroups = new List<IPicker>();
                        foreach (var item in getBloodGroupTypesResponseModel.BloodGroupTypes)
                        {
                            this.BloodGroups.Add(new PickerItemModel<int>
                            {
                                Text = item.Text,
                                Value = item.Value
                            });
                        }

                        // Written only after a Success response, so an error response never
                        // reaches the cache and a later call tries the API again.
                        await App.Database.SaveCacheItemAsync(new CacheItem
                        {
                            Key = nameof(Constants.CacheKeyItems.BloodGroups),
                            Value = JsonConvert.SerializeObject(getBloodGroupTypesResponseModel.BloodGroupTypes)
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the HTTP call succeeds, the body passes the error and model-state
        /// checks, and its status is Success; only then are the six fields copied into the bound
        /// properties. Every false path leaves the properties as they were.
        /// </summary>
        public async Task<bool> GetApplicantOtherPersonalInformation()
        {
            var httpResponse = await ApiManager.GetApplicantOtherPersonalInformation().ConfigureAwait(false);

            if (httpResponse.IsSuccessStatusCode)
            {
                var response = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                var getApplicantOtherPersonalInformationResponseModel = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicantOtherPersonalInformationResponseModel>(response)).ConfigureAwait(false);
                if (getApplicantOtherPersonalInformationResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(getApplicantOtherPersonalInformationResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(getApplicantOtherPersonalInformationResponseModel.BaseErrorMessage);
                    return false;
                }

                if (getApplicantOtherPersonalInformationResponseModel.ModelStateErrors != null && getApplicantOtherPersonalInformationResponseModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(getApplicantOtherPersonalInformationResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                if (getApplicantOtherPersonalInformationResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    // Each assignment goes through its property setter, so only fields that differ
                    // from the current values raise a change notification.
                    IsRetired = getApplicantOtherPersonalInformationResponseModel.IsRetired;
                    HasAnyCriticalIlness = getApplicantOtherPersonalInformationResponseModel.HasAnyCriticalIlness;
                    CriticalIlnessDescription = getApplicantOtherPersonalInformationResponseModel.CriticalIlnessDescription;
                    BloodType = getApplicantOtherPersonalInformationResponseModel.BloodType;
                    ConvictedPreviously = getApplicantOtherPersonalInformationResponseModel.ConvictedPreviously;
                    HasMandotaryDuty = getApplicantOtherPersonalInformationResponseModel.HasMandotaryDuty;
                    return true;
                }
            }
            return false;
        }

        public async Task<bool> UpdateApplicantOtherPersonalInformation()
        {
            // The request is built from the current property values, so callers set or bind them
            // first. The description is sent only when HasAnyCriticalIlness is true; for false or
            // null an empty string is sent instead. For example, HasAnyCriticalIlness = false with
            // a leftover description "asthma" sends "".
            var updateApplicantOtherPersonalInformationRequestModel = new UpdateApplicantOtherPersonalInformationRequestModel
            {
                IsRetired = this.IsRetired,
                HasAnyCriticalIlness = this.HasAnyCriticalIlness,
                CriticalIlnessDescription = (this.HasAnyCriticalIlness.HasValue && this.HasAnyCriticalIlness.Value) ? this.CriticalIlnessDescription : string.Empty,
                BloodType = this.BloodType,
                ConvictedPreviously = this.ConvictedPreviously,
                HasMandotaryDuty = this.HasMandotaryDuty,
            };

            // A non-success HTTP status skips all parsing and returns false without showing a
            // message.
            var httpResponse = await ApiManager.UpdateApplicantOtherPersonalInformation(updateApplicantOtherPersonalInformationRequestModel).ConfigureAwait(false);

            if (httpResponse.IsSuccessStatusCode)
            {
                var response = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                var updateApplicantOtherPersonalInformationResponseModel = await Task.Run(() => JsonConvert.DeserializeObject<UpdateApplicantOtherPersonalInformationResponseModel>(response)).ConfigureAwait(false);
                if (updateApplicantOtherPersonalInformationResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(updateApplicantOtherPersonalInformationResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(updateApplicantOtherPersonalInformationResponseModel.BaseErrorMessage);
                    return false;
                }

                if (updateApplicantOtherPersonalInformationResponseModel.ModelStateErrors != null && updateApplicantOtherPersonalInformationResponseModel.ModelStateErrors.Any())
                {
                    // As in the other calls, only the first message of the first model-state entry
                    // reaches the user.
                    ShowErrorMessage(updateApplicantOtherPersonalInformationResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                // Success returns true without reading any other field of the response.
                if (updateApplicantOtherPersonalInformationResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
