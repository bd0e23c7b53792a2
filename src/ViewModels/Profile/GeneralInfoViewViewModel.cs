/*
 * Backs a profile screen's general-information section: it fetches and edits the applicant's
 * contact details, CV document, profile photo, military status and disability data through
 * ApiManager, and exposes the results as change-notifying properties for binding. Country and city
 * lookup lists load in the background when the object is built, while districts load per city and
 * are pulled in after the basic profile arrives. Countries and districts come from the
 * App.Database cache when an entry exists and from the server otherwise, which then fills the
 * cache; cities are always fetched and then cached. Each server call follows the same sequence: a
 * non-success HTTP status yields false silently, an error status or error text shows that text,
 * model-state errors show the first message, and only then is the payload applied. The update,
 * upload and delete methods send the selected ids and texts held in properties, so those must be
 * set before the calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Helpers;
using ApplicantApp.Models;
using ApplicantApp.Pages;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.Services.ApiModels.Profile.GeneralInfo;
using Newtonsoft.Json;
using LookupItemModel = ApplicantApp.Pages.LookupItemModel;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// Each setter below compares old and new values and raises OnPropertyChanged only on a change;
    /// for the List properties that comparison is by reference, so adding to or clearing an
    /// existing list raises nothing, and only assigning a different instance notifies.
    /// </summary>
    public class GeneralInfoViewViewModel : BaseViewModel
    {
        /// <summary>
        /// Whole server reply for the basic profile, stored only when its status is Success;
        /// GetApplicantBasicProfileInfos reads its City to load that city's districts.
        /// </summary>
        private GetApplicantBasicProfileInfosResponseModel applicantBasicProfileInfos;
        public GetApplicantBasicProfileInfosResponseModel ApplicantBasicProfileInfos
        {
            get => applicantBasicProfileInfos;
            set
            {
                if (Equals(applicantBasicProfileInfos, value))
                    return;
                applicantBasicProfileInfos = value;
                OnPropertyChanged(nameof(ApplicantBasicProfileInfos));
            }
        }

        /// <summary>
        /// Filled with the full reply by GetMilitaryStatus and stays null until a call succeeds.
        /// </summary>
        private GetApplicantMilitaryStatusResponseModel applicantMilitaryStatus;
        public GetApplicantMilitaryStatusResponseModel ApplicantMilitaryStatus
        {
            get => applicantMilitaryStatus;
            set
            {
                if (Equals(applicantMilitaryStatus, value))
                    return;
                applicantMilitaryStatus = value;
                OnPropertyChanged(nameof(ApplicantMilitaryStatus));
            }
        }

        /// <summary>
        /// Full handicapped reply; GetApplicantHandicapped also unpacks it into the reason and
        /// percent properties below, which are what ModifyApplicantHandicapped sends back.
        /// </summary>
        private GetApplicantHandicappedResponseModel applicantHandicapped;
        public GetApplicantHandicappedResponseModel ApplicantHandicapped
        {
            get => applicantHandicapped;
            set
            {
                if (Equals(applicantHandicapped, value))
                    return;
                applicantHandicapped = value;
                OnPropertyChanged(nameof(ApplicantHandicapped));
            }
        }

        /// <summary>
        /// Picker items whose Text is a country's phone code and whose Value is that country's Id,
        /// so picking an entry here yields a country Id, not a dialing code.
        /// </summary>
        private List<IPicker> countryCodes;
        public List<IPicker> CountryCodes
        {
            get => countryCodes;
            set
            {
                if (Equals(CountryCodes, value))
                    return;
                countryCodes = value;
                OnPropertyChanged(nameof(CountryCodes));
            }
        }

        /// <summary>
        /// Same countries as CountryCodes and in the same order, but labelled by name;
        /// GetCountryCodes rebuilds both together.
        /// </summary>
        private List<IPicker> countries;
        public List<IPicker> Countries
        {
            get => countries;
            set
            {
                if (Equals(Countries, value))
                    return;
                countries = value;
                OnPropertyChanged(nameof(Countries));
            }
        }

        /// <summary>
        /// Full Country records (Id, Code, Name, PhoneCode) in the same order as Countries, so
        /// index i in each of the three country lists describes the same country.
        /// </summary>
        private List<Country> originalCountries;
        public List<Country> OriginalCountries
        {
            get => originalCountries;
            set
            {
                if (Equals(OriginalCountries, value))
                    return;
                originalCountries = value;
                OnPropertyChanged(nameof(OriginalCountries));
            }
        }

        /// <summary>
        /// Name/Id picker items for every city the server returned, with no country filter applied.
        /// </summary>
        private List<IPicker> cities;
        public List<IPicker> Cities
        {
            get => cities;
            set
            {
                if (Equals(Cities, value))
                    return;
                cities = value;
                OnPropertyChanged(nameof(Cities));
            }
        }

        /// <summary>
        /// Full city records parallel to Cities, keeping CountryId so a city can be matched to its
        /// country.
        /// </summary>
        private List<City> originalCities;
        public List<City> OriginalCities
        {
            get => originalCities;
            set
            {
                if (Equals(OriginalCities, value))
                    return;
                originalCities = value;
                OnPropertyChanged(nameof(OriginalCities));
            }
        }

        /// <summary>
        /// Only the districts of one city; each GetDistricts call that finds data replaces it.
        /// </summary>
        private List<IPicker> districts;
        public List<IPicker> Districts
        {
            get => districts;
            set
            {
                if (Equals(Districts, value))
                    return;
                districts = value;
                OnPropertyChanged(nameof(Districts));
            }
        }

        private string emailText;
        public string EmailText
        {
            get => emailText;
            set
            {
                // Ordinal comparison, so an edit that changes only letter case still counts as a
                // change and notifies.
                if (string.Equals(emailText, value, StringComparison.Ordinal))
                    return;
                emailText = value;
                OnPropertyChanged(nameof(EmailText));
            }
        }

        /// <summary>
        /// Holds a country Id taken from a CountryCodes item; UpdateGeneralInfo sends it as
        /// CountryId.
        /// </summary>
        private Guid? selectedCountryCode;
        public Guid? SelectedCountryCode
        {
            get => selectedCountryCode;
            set
            {
                // Equals on two boxed Guid? values compares the Guids themselves, and two nulls
                // count as equal, so setting null again raises nothing.
                if (Equals(SelectedCountryCode, value))
                    return;
                selectedCountryCode = value;
                OnPropertyChanged(nameof(SelectedCountryCode));
            }
        }

        private string mobilePhoneText;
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

        /// <summary>
        /// City Id sent as CityId by UpdateGeneralInfo; setting it does not itself reload
        /// Districts.
        /// </summary>
        private Guid? selectedCity;
        public Guid? SelectedCity
        {
            get => selectedCity;
            set
            {
                if (Equals(SelectedCity, value))
                    return;
                selectedCity = value;
                OnPropertyChanged(nameof(SelectedCity));
            }
        }

        /// <summary>
        /// Holds a Value from Districts; UpdateGeneralInfo sends it as DistrictId.
        /// </summary>
        private Guid? selectedDistrict;
        public Guid? SelectedDistrict
        {
            get => selectedDistrict;
            set
            {
                if (Equals(SelectedDistrict, value))
                    return;
                selectedDistrict = value;
                OnPropertyChanged(nameof(SelectedDistrict));
            }
        }

        /// <summary>
        /// Filled from the first stored document by GetApplicantCV, or set by the caller before
        /// UploadApplicantCV, which sends it.
        /// </summary>
        private string fileName;
        public string FileName
        {
            get => fileName;
            set
            {
                if (string.Equals(fileName, value, StringComparison.Ordinal))
                    return;
                fileName = value;
                OnPropertyChanged(nameof(FileName));
            }
        }

        private string mimeType;
        public string MimeType
        {
            get => mimeType;
            set
            {
                if (string.Equals(mimeType, value, StringComparison.Ordinal))
                    return;
                mimeType = value;
                OnPropertyChanged(nameof(MimeType));
            }
        }

        /// <summary>
        /// Encoded file content that UploadApplicantCV sends; GetApplicantCV never fills it, so it
        /// has to be set before each upload.
        /// </summary>
        private string base64String;
        public string Base64String
        {
            get => base64String;
            set
            {
                if (string.Equals(base64String, value, StringComparison.Ordinal))
                    return;
                base64String = value;
                OnPropertyChanged(nameof(Base64String));
            }
        }

        /// <summary>
        /// Server id of the current CV document, Guid.Empty until GetApplicantCV finds a document
        /// or UploadApplicantCV succeeds; DeleteApplicantCV sends whatever value it holds.
        /// </summary>
        private Guid annotationId;
        public Guid AnnotationId
        {
            get => annotationId;
            set
            {
                if(annotationId == value)
                    return;
                annotationId = value;
                OnPropertyChanged(nameof(AnnotationId));
            }
        }

        /// <summary>
        /// Display list merging the coded reasons and the free-text reasons;
        /// GetApplicantHandicapped clears and refills this same instance, so it has to be non-null,
        /// which the constructor provides.
        /// </summary>
        private List<LookupItemModel> availableDisabledLookupItems;
        public List<LookupItemModel> AvailableDisabledLookupItems
        {
            get => availableDisabledLookupItems;
            set
            {
                if (Equals(AvailableDisabledLookupItems, value))
                    return;
                availableDisabledLookupItems = value;
                OnPropertyChanged(nameof(AvailableDisabledLookupItems));
            }
        }

        /// <summary>
        /// Coded reasons as lookup items whose Value is the reason Id; ModifyApplicantHandicapped
        /// sends only those Values.
        /// </summary>
        private List<LookupItemModel> handicappedReasonList;
        public List<LookupItemModel> HandicappedReasonList
        {
            get => handicappedReasonList;
            set
            {
                if (Equals(HandicappedReasonList, value))
                    return;
                handicappedReasonList = value;
                OnPropertyChanged(nameof(HandicappedReasonList));
            }
        }

        /// <summary>
        /// Free-text reasons, which ModifyApplicantHandicapped sends back as they are.
        /// </summary>
        private List<string> handicappedOtherReasonList;
        public List<string> HandicappedOtherReasonList
        {
            get => handicappedOtherReasonList;
            set
            {
                if (Equals(HandicappedOtherReasonList, value))
                    return;
                handicappedOtherReasonList = value;
                OnPropertyChanged(nameof(HandicappedOtherReasonList));
            }
        }

        /// <summary>
        /// Null stands for no percentage; GetApplicantHandicapped maps a server value of 0 to null.
        /// </summary>
        private int? handicappedPercent;
        public int? HandicappedPercent
        {
            get => handicappedPercent;
            set
            {
                if (Equals(HandicappedPercent, value))
                    return;
                handicappedPercent = value;
                OnPropertyChanged(nameof(HandicappedPercent));
            }
        }

        /// <summary>
        /// The country code and city lists the constructor loads.
        /// </summary>
        public Task ListsLoaded { get; }

        /// <summary>
        /// Creates the three handicapped lists empty, so that GetApplicantHandicapped can call
        /// Clear on AvailableDisabledLookupItems and bindings meet empty lists rather than null,
        /// then starts the lookup loading.
        /// </summary>
        public GeneralInfoViewViewModel()
        {
            HandicappedReasonList = new List<LookupItemModel>();
            HandicappedOtherReasonList = new List<string>();
            AvailableDisabledLookupItems = new List<LookupItemModel>();

            // Runs off the calling thread and is not awaited, so the constructor returns before
            // the lookup lists exist. Countries, CountryCodes and Cities stay null until these
            // calls finish (ListsLoaded). Country codes load before cities because the second call
            // starts only after the first completes.
            ListsLoaded = Task.Run(async () =>
            {
                // Exceptions from either call surface only through ListsLoaded, because nothing
                // else observes this task.
                await GetCountryCodes();
                await GetCities();
            });
        }

        /// <summary>
        /// Returns true only when the reply has status Success and carries no error text or
        /// model-state errors; a failed HTTP status returns false with no message. On success the
        /// profile is stored first and the saved city's districts are awaited next, so Districts is
        /// ready by the time true comes back.
        /// </summary>
        public async Task<bool> GetApplicantBasicProfileInfos()
        {
            var response = await ApiManager.GetApplicantBasicProfileInfos();
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                // Deserializing on the thread pool keeps JSON parsing off the caller's thread;
                // every method below repeats this pattern.
                var result = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicantBasicProfileInfosResponseModel>(json));
                // Error text wins even under a Success status: a reply with status Success and a
                // non-empty BaseErrorMessage still fails here.
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                {
                    ShowErrorMessage(result.BaseErrorMessage);
                    return false;
                }

                // An empty ModelStateErrors counts as no model-state errors.
                if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                {
                    // Only the first message of the first model-state entry is shown. Example: two
                    // entries with two messages each show one message, and the other three are
                    // dropped.
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                // A status that is neither Error nor Success, with no errors, falls through to
                // false without any message.
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    ApplicantBasicProfileInfos = result;

                    // A profile without a city skips the district load and leaves Districts as it
                    // was.
                    if (ApplicantBasicProfileInfos.City != null)
                    {
                        await GetDistricts(ApplicantBasicProfileInfos.City.Id);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Fills Countries, CountryCodes and OriginalCountries from the "Countries" cache entry
        /// when one exists, and otherwise from the server, saving the server list under that key.
        /// Once the entry exists, this method stops calling the server. On failure it shows a
        /// message or does nothing, and the three lists keep their earlier values.
        /// </summary>
        public async Task GetCountryCodes()
        {
            var cacheItem = await App.Database.GetCacheItemAsync("Countries");
            if (cacheItem != null)
            {
                // The cached JSON is the server's country list as serialized further down, read
                // back here as List<Country>, so both types must keep matching property names for
                // Id, Code, Name and PhoneCode.
                var countriesList = JsonConvert.DeserializeObject<List<Country>>(cacheItem.Value);
                // New instances are assigned before they are filled, so the change notifications
                // fire while the lists are still empty, and the Add calls that follow raise none.
                CountryCodes = new List<IPicker>();
                Countries = new List<IPicker>();
                OriginalCountries = new List<Country>();
                // One pass builds all three lists in step; an empty cached list leaves them empty
                // but non-null.
                foreach (var country in countriesList)
                {
                    Countries.Add(new PickerItemModel<Guid>
                    {
                        Text = country.Name,
                        Value = country.Id
                    });

                    OriginalCountries.Add(new Country
                    {
                        Id = country.Id,
                        Code = country.Code,
                        Name = country.Name,
                        PhoneCode = country.PhoneCode
                    });

                    CountryCodes.Add(new PickerItemModel<Guid>
                    {
                        Text = country.PhoneCode,
                        Value = country.Id
                    });
                }
            }
            else
            {
                var response = await ApiManager.GetCountries(new GetCountriesRequestModel());
                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    var result = await Task.Run(() => JsonConvert.DeserializeObject<GetCountriesResponseModel>(json));
                    if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                    {
                        ShowErrorMessage(result.BaseErrorMessage);
                    }
                    else if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                    {
                        ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    }
                    else if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    {
                        // An empty server list leaves the three properties untouched (still null
                        // on a first load) and writes no cache entry, so the next call goes to the
                        // server again.
                        if (result.Countries.Any())
                        {
                            Countries = new List<IPicker>();
                            CountryCodes = new List<IPicker>();
                            OriginalCountries = new List<Country>();
                            foreach (var country in result.Countries)
                            {
                                Countries.Add(new PickerItemModel<Guid>
                                {
                                    Text = country.Name,
                                    Value = country.Id
                                });
                                
                                OriginalCountries.Add(new Country
                                {
                                    Id = country.Id,
                                    Code = country.Code,
                                    Name = country.Name,
                                    PhoneCode = country.PhoneCode
                                });

                                CountryCodes.Add(new PickerItemModel<Guid>
                                {
                                    Text = country.PhoneCode,
                                    Value = country.Id
                                });
                            }

                            // Saved only after the lists are built; the cache holds the server's
                            // country objects, not the picker items.
                            await App.Database.SaveCacheItemAsync(new CacheItem
                            {
                                Key = "Countries",
                                Value = JsonConvert.SerializeObject(result.Countries)
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always asks the server, and on a non-empty Success reply rebuilds Cities and
        /// OriginalCities in parallel order and stores the raw list under the "Cities" key; this
        /// method does not read that key back.
        /// </summary>
        public async Task GetCities()
        {
            var response = await ApiManager.GetCities(new GetCitiesRequestModel());
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<GetCitiesResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                {
                    ShowErrorMessage(result.BaseErrorMessage);
                }
                else if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                {
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    // An empty list changes nothing, so Cities keeps its earlier value.
                    if (result.Cities.Any())
                    {
                        Cities = new List<IPicker>();
                        OriginalCities = new List<City>();
                        foreach (var city in result.Cities)
                        {
                            Cities.Add(new PickerItemModel<Guid>
                            {
                                Text = city.Name,
                                Value = city.Id
                            });

                            // CountryId is kept here even though the picker item above does not
                            // carry it.
                            OriginalCities.Add(new City
                            {
                                Code = city.Code,
                                Id = city.Id,
                                Name = city.Name,
                                CountryId = city.CountryId
                            });
                        }

                        await App.Database.SaveCacheItemAsync(new CacheItem
                        {
                            Key = "Cities",
                            Value = JsonConvert.SerializeObject(result.Cities)
                        });
                    }

                }
            }
        }

        /// <summary>
        /// Sets Districts to the districts of a single city. The "Districts" cache entry, when
        /// present, holds the districts of all cities, so it is filtered here by CityId; otherwise
        /// the full list is fetched, filtered the same way and cached whole. Example: the cache
        /// holds 40 districts and 5 have CityId equal to cityId, so Districts gets those 5; if none
        /// match, Districts becomes an empty list.
        /// </summary>
        public async Task GetDistricts(Guid cityId)
        {
            // Guid.Empty means no city; returning here leaves Districts as it was rather than
            // emptying it.
            if (cityId == Guid.Empty) return;
            var cacheItem = await App.Database.GetCacheItemAsync("Districts");
            if (cacheItem != null)
            {
                var districtList = JsonConvert.DeserializeObject<List<DistrictItemModel>>(cacheItem.Value);
                Districts = new List<IPicker>();
                foreach (var district in districtList.Where(z => z.CityId.Equals(cityId)))
                {
                    Districts.Add(new PickerItemModel<Guid>
                    {
                        Text = district.Name,
                        Value = district.Id
                    });
                }
            }
            else
            {
                var response = await ApiManager.GetDistricts(new GetDistrictsRequestModel());
                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    var result = await Task.Run(() => JsonConvert.DeserializeObject<GetDistrictsResponseModel>(json));
                    if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                    {
                        ShowErrorMessage(result.BaseErrorMessage);
                    }
                    else if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                    {
                        ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    }
                    else if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    {
                        // A reply with no districts at all keeps the previous Districts and skips
                        // caching.
                        if (result.Districts.Any())
                        {
                            Districts = new List<IPicker>();
                            foreach (var district in result.Districts.Where(z => z.CityId.Equals(cityId)))
                            {
                                Districts.Add(new PickerItemModel<Guid>
                                {
                                    Text = district.Name,
                                    Value = district.Id
                                });
                            }

                            // The unfiltered list is cached so that later calls for other cities
                            // are answered from the cache without another request.
                            await App.Database.SaveCacheItemAsync(new CacheItem
                            {
                                Key = "Districts",
                                Value = JsonConvert.SerializeObject(result.Districts)
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends the selected city, country and district ids and the mobile phone text, read from
        /// the properties when the background task runs. Unlike the loaders, it returns true
        /// whenever the HTTP call succeeds and no error text or model-state error comes back,
        /// without checking for status Success.
        /// </summary>
        public async Task<bool> UpdateGeneralInfo()
        {
            // Task.Run moves building the request, the call and the parsing off the calling
            // thread; the awaited result is still just the bool.
            return await Task.Run(async () =>
            {
                // SelectedCountryCode holds a country Id, the Value of a CountryCodes item, which
                // is why it fills CountryId.
                var requestModel = new UpdateApplicantBasicProfileInfoRequestModel
                {
                    CityId = SelectedCity,
                    CountryId = SelectedCountryCode,
                    DistrictId = SelectedDistrict,
                    MobilePhone = MobilePhoneText
                };
                var response = await ApiManager.UpdateApplicantBasicProfileInfo(requestModel);
                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    var result = await Task.Run(() => JsonConvert.DeserializeObject<UpdateApplicantBasicProfileInfoResponseModel>(json));
                    if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                    {
                        ShowErrorMessage(result.BaseErrorMessage);
                        return false;
                    }

                    if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                    {
                        ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                        return false;
                    }

                    return true;
                }

                return false;
            });
        }

        /// <summary>
        /// Loads CV metadata: on Success with at least one document, the first document's name,
        /// MIME type and Id become FileName, MimeType and AnnotationId, and any further documents
        /// are ignored. Base64String is not filled.
        /// </summary>
        public async Task<bool> GetApplicantCV()
        {
            var response = await ApiManager.GetApplicantCV();
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicantCVResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                {
                    ShowErrorMessage(result.BaseErrorMessage);
                    return false;
                }

                if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                {
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    // With no documents the method still returns true, and FileName, MimeType and
                    // AnnotationId keep their earlier values.
                    if (result.Documents != null && result.Documents.Any())
                    {
                        FileName = result.Documents.FirstOrDefault().DocumentName;
                        MimeType = result.Documents.FirstOrDefault().MimeType;
                        AnnotationId = result.Documents.FirstOrDefault().Id;
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends FileName, Base64String and MimeType as they are currently set. On Success it
        /// stores the returned AnnotationId, which is the id DeleteApplicantCV later sends.
        /// </summary>
        public async Task<bool> UploadApplicantCV()
        {
            var requestModel = new UploadApplicantCVRequestModel
            {
                FileName = FileName,
                Base64String = Base64String,
                MimeType = MimeType
            };
            var response = await ApiManager.UploadApplicantCV(requestModel);
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<UploadApplicantCVResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                {
                    ShowErrorMessage(result.BaseErrorMessage);
                    return false;
                }

                if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                {
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    AnnotationId = result.AnnotationId;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends AnnotationId as it stands. A successful delete resets nothing locally, so
        /// FileName, MimeType and AnnotationId still describe the deleted document afterwards.
        /// </summary>
        public async Task<bool> DeleteApplicantCV()
        {
            var requestModel = new DeleteApplicantCVRequestModel
            {
                AnnotationId = AnnotationId
            };
            var response = await ApiManager.DeleteApplicantCV(requestModel);
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<DeleteApplicantCVResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                {
                    ShowErrorMessage(result.BaseErrorMessage);
                    return false;
                }

                if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                {
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Takes no input and changes no property; the bool reports whether the server answered
        /// with status Success and no errors.
        /// </summary>
        public async Task<bool> DeleteApplicantProfilePhoto()
        {
            var response = await ApiManager.DeleteApplicantProfilePhoto();
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<DeleteApplicantProfilePhotoResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                {
                    ShowErrorMessage(result.BaseErrorMessage);
                    return false;
                }

                if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                {
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Stores the whole reply in ApplicantMilitaryStatus only on Success; any failure leaves
        /// the earlier value in place.
        /// </summary>
        public async Task<bool> GetMilitaryStatus()
        {
            var response = await ApiManager.GetApplicantMilitaryStatus();
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicantMilitaryStatusResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                {
                    ShowErrorMessage(result.BaseErrorMessage);
                    return false;
                }

                if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                {
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    ApplicantMilitaryStatus = result;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends the image passed in rather than a property. Like UpdateGeneralInfo, it returns
        /// true when no error is reported, without requiring status Success, and keeps nothing from
        /// the reply.
        /// </summary>
        public async Task<bool> UploadApplicantProfilePhoto(string base64Image)
        {
            var requestModel = new UploadApplicantProfilePhotoRequestModel
            {
                EntityImageBase64 = base64Image
            };
            var response = await ApiManager.UploadApplicantProfilePhoto(requestModel);
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<UploadApplicantProfilePhotoResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                {
                    ShowErrorMessage(result.BaseErrorMessage);
                    return false;
                }

                if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                {
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// On Success it stores the reply and unpacks it: coded reasons go into
        /// HandicappedReasonList, free-text reasons into HandicappedOtherReasonList, the percentage
        /// into HandicappedPercent, and both kinds of reason are merged into
        /// AvailableDisabledLookupItems. The error paths show a message and fall through to false.
        /// </summary>
        public async Task<bool> GetApplicantHandicapped()
        {
            var response = await ApiManager.GetApplicantHandicapped();
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicantHandicappedResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                {
                    ShowErrorMessage(result.BaseErrorMessage);
                }
                else if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                {
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    ApplicantHandicapped = result;
                    // Each coded reason becomes a lookup item whose Value is its Id and whose Text
                    // and DisplayText are its label; a null source list gives a null property, not
                    // an empty one.
                    HandicappedReasonList = result.HandicappedReasonList != null
                        ? result.HandicappedReasonList.ConvertAll(x => new LookupItemModel
                        {
                            Value = x.Id,
                            DisplayText = x.Value,
                            Text = x.Value
                        }).ToList()
                        : null;

                    // Keeps the reply's own list instance, so ModifyApplicantHandicapped sends
                    // back exactly what was received unless the list is edited or replaced first.
                    HandicappedOtherReasonList = result.HandicappedOtherReason;

                    // Example: a percentage of 0 gives null and 40 gives 40, so a zero percentage
                    // and a missing one look the same from here on.
                    HandicappedPercent = result.HandicappedPercentage != 0
                        ? (int?)result.HandicappedPercentage
                        : null;

                    // Cleared and refilled in place on the constructor's instance; since the
                    // reference does not change, this refresh raises no change notification
                    // through the setter.
                    AvailableDisabledLookupItems.Clear();
                    if (HandicappedReasonList != null)
                    {

                        // Coded reasons go in first and keep their Id as Value. Example: two coded
                        // reasons and one free-text reason give three items, the coded two first.
                        foreach (var item in HandicappedReasonList)
                        {
                            AvailableDisabledLookupItems.Add(new LookupItemModel
                            {
                                DisplayText = item.Text,
                                IconType = "ic_checkbox_red.svg",
                                Text = item.Text,
                                Value = item.Value
                            });
                        }
                    }

                    if (HandicappedOtherReasonList != null)
                    {
                        // Free-text reasons follow and carry no Value, which is what tells them
                        // apart from the coded items added above.
                        foreach (var item in HandicappedOtherReasonList)
                        {
                            AvailableDisabledLookupItems.Add(new LookupItemModel
                            {
                                DisplayText = item,
                                IconType = "ic_checkbox_red.svg",
                                Text = item
                            });
                        }
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends the current reasons and percentage: the coded reasons reduced to their Values, the
        /// free-text reasons as they are, and HandicappedPercent, where null stands for no
        /// percentage. Returns true only on status Success with no error text and no model-state
        /// errors.
        /// </summary>
        public async Task<bool> ModifyApplicantHandicapped()
        {
            var requestModel = new ModifyApplicantHandicappedRequestModel
            {
                HandicappedOtherReasonList = HandicappedOtherReasonList,
                HandicappedReasonList = HandicappedReasonList != null
                    ? HandicappedReasonList.Select(x => x.Value).ToList()
                    : null,
                HandicappedPercent = HandicappedPercent
            };
            var response = await ApiManager.ModifyApplicantHandicapped(requestModel);
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<ModifyApplicantHandicappedResponseModel>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                {
                    // Removes every occurrence of the literal strings "GNB : " and "GNB: " before
                    // showing the text; an Error status without any text shows an empty message.
                    ShowErrorMessage(!string.IsNullOrEmpty(result.BaseErrorMessage) ? result.BaseErrorMessage.Replace("GNB : ", "").Replace("GNB: ", "") : string.Empty);
                }
                else if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                {
                    ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    return true;
                }

            }

            return false;
        }
    }
}
