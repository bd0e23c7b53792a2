/*
 * A view model for a page where an applicant edits a business card: preferred name, surname, a
 * mobile number with a country phone code, and whether the phone appears on the card.
 * GetCountryCodes fills the phone-code picker, first from the local cache entry keyed "Countries"
 * and otherwise from the API, caching that result. GetApplicantBusinessCard stores the server's
 * current card in ApplicantBusinessCard. UpdateApplicantBusinessCard sends the bindable fields
 * back to the server. Every property setter returns early when the value is unchanged, so
 * PropertyChanged is raised only on a real change.
 */
using ApplicantApp.Models;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Timeline;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    public class UpdateBusinessCardPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the whole response model from the last successful GetApplicantBusinessCard call,
        /// and keeps its old value when a later load fails.
        /// </summary>
        private GetApplicantBusinessCardResponseModel applicantBusinessCard;
        public GetApplicantBusinessCardResponseModel ApplicantBusinessCard
        {
            get { return applicantBusinessCard; }
            set
            {
                if (Equals(applicantBusinessCard, value))
                    return;

                applicantBusinessCard = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as true, so an update request asks for the phone to be shown unless the user
        /// turns it off first.
        /// </summary>
        private bool usePhoneOnBusinessCard = true;
        public bool UsePhoneOnBusinessCard
        {
            get { return usePhoneOnBusinessCard; }
            set
            {
                if (usePhoneOnBusinessCard == value)
                    return;

                usePhoneOnBusinessCard = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each entry is a PickerItemModel&lt;Guid&gt; whose Text is a country's phone code and
        /// whose Value is that country's Id.
        /// </summary>
        private List<IPicker> countryCodes;
        public List<IPicker> CountryCodes
        {
            get { return countryCodes; }
            set
            {
                if (Equals(CountryCodes, value))
                    return;

                countryCodes = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stores a country Id, which is the picker item's Value and not the phone code text. When
        /// it is null, the update request is sent without a country.
        /// </summary>
        private Guid? selectedCountryCode;
        public Guid? SelectedCountryCode
        {
            get { return selectedCountryCode; }
            set
            {
                if (SelectedCountryCode == value)
                    return;

                selectedCountryCode = value;
                OnPropertyChanged();
            }
        }

        private string mobilePhoneText;
        public string MobilePhoneText
        {
            get { return mobilePhoneText; }
            set
            {
                if (string.Equals(mobilePhoneText, value, StringComparison.Ordinal))
                    return;

                mobilePhoneText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// UpdateApplicantBusinessCard sends this value as CellPhone.
        /// </summary>
        private string mobilePhone;
        public string MobilePhone
        {
            get { return mobilePhone; }
            set
            {
                if (string.Equals(mobilePhone, value, StringComparison.Ordinal))
                    return;

                mobilePhone = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// UpdateApplicantBusinessCard sends this value as Name.
        /// </summary>
        private string prefferedName;
        public string PrefferedName
        {
            get { return prefferedName; }
            set
            {
                if (string.Equals(prefferedName, value, StringComparison.Ordinal))
                    return;

                prefferedName = value;
                OnPropertyChanged();
            }
        }

        private string surname;
        public string Surname
        {
            get { return surname; }
            set
            {
                if (string.Equals(surname, value, StringComparison.Ordinal))
                    return;

                surname = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// UpdateApplicantBusinessCard does not read this property, because its parameter of the
        /// same name shadows it inside that method.
        /// </summary>
        private Guid applicationId;
        public Guid ApplicationId
        {
            get { return applicationId; }
            set
            {
                if (applicationId == value)
                    return;

                applicationId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Tries the cache before the API. When a cached entry exists, the method returns without
        /// contacting the server, so the picker shows whatever was last cached.
        /// </summary>
        public async Task GetCountryCodes()
        {
            var dbResult = await App.Database.GetCacheItemAsync("Countries");
            if (dbResult != null)
            {
                // The cached JSON is a serialized List<Country> written by the API branch below,
                // so both branches build the same kind of picker items.
                var prefferedCountries = JsonConvert.DeserializeObject<List<Country>>(dbResult.Value);
                CountryCodes = new List<IPicker>();
                foreach (var item in prefferedCountries)
                {
                    CountryCodes.Add(new PickerItemModel<Guid>()
                    {
                        Text = item.PhoneCode,
                        Value = item.Id
                    });
                }

                return;
            }

            // The API is called only when the cache holds no "Countries" entry.
            var response = await ApiManager.GetCountries(new GetCountriesRequestModel()
            {
                PageCount = 0,
                PageNumber = 0
            });
            // If the HTTP call fails, the method shows no message and leaves CountryCodes
            // unchanged.
            if (response.IsSuccessStatusCode)
            {
                var responseJson = await response.Content.ReadAsStringAsync();
                // Task.Run moves JSON parsing onto the thread pool, so the awaiting caller's
                // thread is not blocked while the list is parsed.
                var responseModel = await Task.Run(() => JsonConvert.DeserializeObject<GetCountriesResponseModel>(responseJson));

                // Checks run in this order. An Error status or any base error message shows that
                // message. Next, the first message of the first model-state entry is shown. Only a
                // Success status with at least one country rebuilds the list.
                if (responseModel.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Error || !string.IsNullOrEmpty(responseModel.BaseErrorMessage))
                    ShowErrorMessage(responseModel.BaseErrorMessage);
                else if (responseModel.ModelStateErrors != null && responseModel.ModelStateErrors.Any())
                    ShowErrorMessage(responseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (responseModel.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Success && responseModel.Countries.Any())
                {
                    CountryCodes = new List<IPicker>();
                    foreach (var item in responseModel.Countries)
                    {
                        CountryCodes.Add(new PickerItemModel<Guid>()
                        {
                            Text = item.PhoneCode,
                            Value = item.Id
                        });
                    }

                    // The cache is written only after a successful, non-empty load. Later calls
                    // then take the cache branch, and an empty list is never cached here.
                    await App.Database.SaveCacheItemAsync(new Helpers.CacheItem()
                    {
                        Key = "Countries",
                        Value = JsonConvert.SerializeObject(responseModel.Countries)
                    });
                }
            }
        }

        /// <summary>
        /// Returns true only when the HTTP call succeeds, the status is Success and no base or
        /// model-state error is present. An HTTP failure, or any other status with no errors,
        /// returns false without showing a message.
        /// </summary>
        public async Task<bool> UpdateApplicantBusinessCard(Guid ApplicationId)
        {
            var response = await ApiManager.UpdateApplicantBusinessCard(new UpdateApplicantBusinessCardRequestModel()
            {
                ApplicationId = ApplicationId,
                CountryId = SelectedCountryCode.HasValue ? SelectedCountryCode.Value : default(Guid?),
                Name = PrefferedName,
                Surname = Surname,
                CellPhone = MobilePhone,
                UsePhoneOnBusinessCard = UsePhoneOnBusinessCard
            });
            if (response.IsSuccessStatusCode)
            {
                var responseJson = await response.Content.ReadAsStringAsync();
                // The reply is parsed as UpdateApplicantReferenceResponseModel, and only its
                // status, error message and model-state errors are read.
                var responseModel = await Task.Run(() => JsonConvert.DeserializeObject<UpdateApplicantReferenceResponseModel>(responseJson));

                // A base error message counts as failure even when the status is not Error. For
                // example, a Success status with a non-empty message still returns false.
                if (responseModel.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Error || !string.IsNullOrEmpty(responseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(responseModel.BaseErrorMessage);
                    return false;
                }
                else if (responseModel.ModelStateErrors != null && responseModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(responseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }
                else if (responseModel.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Success)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same order of error checks as the other two methods. Only the Success case
        /// updates ApplicantBusinessCard and returns true. Every other outcome returns false and
        /// leaves the stored card as it was.
        /// </summary>
        public async Task<bool> GetApplicantBusinessCard(Guid applicationId)
        {
            var response = await ApiManager.GetApplicantBusinessCard(new GetApplicantBusinessCardRequestModel()
            {
                ApplicationId = applicationId
            });
            if (response.IsSuccessStatusCode)
            {
                var responseJson = await response.Content.ReadAsStringAsync();
                var responseModel = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicantBusinessCardResponseModel>(responseJson));

                if (responseModel.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Error || !string.IsNullOrEmpty(responseModel.BaseErrorMessage))
                    ShowErrorMessage(responseModel.BaseErrorMessage);
                else if (responseModel.ModelStateErrors != null && responseModel.ModelStateErrors.Any())
                    ShowErrorMessage(responseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (responseModel.BaseResponseModelStatus == Services.ApiModels.BaseResponseModelStatus.Success)
                {
                    ApplicantBusinessCard = responseModel;
                    return true;
                }
            }

            return false;
        }
    }
}
