/*
 * Loads a job offer for an application and a compensation lookup from the API, and asks the server
 * to compute a bonus. GetApplicationJobOffer must succeed before GetBonusAmount is called, because
 * GetBonusAmount reads the premium and offer id from the stored offer, along with DateOfPremium.
 * GetLanguageJobCompensation needs no input and stores its whole response. Every call checks HTTP
 * success, then an error status or message, then model-state errors, then a Success status. The
 * offer and compensation calls return a bool, and the bonus call returns its model or null.
 */
using ApplicantApp.Helpers;
using ApplicantApp.Services.ApiModels.Application;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Job;
using ApplicantApp.Services.ApiModels.Timeline;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    public class OfferPartialViewViewModel : BaseViewModel
    {
        private GetApplicationJobOfferResponseModel applicationJobOffer;
        private GetLanguageJobCompensationResponseModel languageJobCompensation;
        /// <summary>
        /// Start date sent with the bonus request; it is DateTime.MinValue until set.
        /// </summary>
        private DateTime dateOfPremium;

        public GetApplicationJobOfferResponseModel ApplicationJobOffer
        {
            get
            {
                return applicationJobOffer;
            }
            set
            {
                if (object.Equals(applicationJobOffer, value))
                    return;

                applicationJobOffer = value;
                OnPropertyChanged(nameof(ApplicationJobOffer));
            }
        }

       
        public GetLanguageJobCompensationResponseModel LanguageJobCompensation
        {
            get
            {
                return languageJobCompensation;
            }
            set
            {
                if (object.Equals(languageJobCompensation, value))
                    return;

                languageJobCompensation = value;
                OnPropertyChanged(nameof(LanguageJobCompensation));
            }
        }

        public DateTime DateOfPremium
        {
            get
            {
                return dateOfPremium;
            }
            set
            {
                // DateTime.Equals compares ticks only, so two values with the same ticks but a
                // different Kind count as equal and raise no notification.
                if (DateTime.Equals(dateOfPremium, value))
                    return;

                dateOfPremium = value;
                OnPropertyChanged(nameof(DateOfPremium));
            }
        }


        /// <summary>
        /// Computed on every read from App.ScreenWidth minus 110; a width of 375 gives 265. It
        /// raises no PropertyChanged, so bound views do not update when the screen width changes.
        /// </summary>
        public int SliderItemWidth
        {
            get
            {


                return App.ScreenWidth - 110;
            }
        }

        /// <summary>
        /// ApplicationJobOffer and LanguageJobCompensation start as null.
        /// </summary>
        public OfferPartialViewViewModel()
        {

        }



        public async Task<bool> GetApplicationJobOffer(Guid applicationId)
        {
            var response = await ApiManager.GetApplicationJobOffer(
                                new GetApplicationJobOfferRequestModel()
                                {
                                    ApplicationId = applicationId
                                });

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                var model = await Task.Run(() => JsonConvert.DeserializeObject<GetApplicationJobOfferResponseModel>(content));

                if (model.BaseResponseModelStatus == ApplicantApp.Services.ApiModels.BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(model.BaseErrorMessage))
                {
                    ShowErrorMessage(model.BaseErrorMessage);
                }
                else if (model.ModelStateErrors != null && model.ModelStateErrors.Any())
                {
                    ShowErrorMessage(model.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (model.BaseResponseModelStatus == ApplicantApp.Services.ApiModels.BaseResponseModelStatus.Success)
                {
                    // The whole response is stored, including its status and error fields, and
                    // later feeds GetBonusAmount.
                    ApplicationJobOffer = model;
                    
                    return true;
                }
            }
            return false;
        }


        public async Task<GetBonusAmountResponseModel> GetBonusAmount()
        {
            // Requires a prior successful GetApplicationJobOffer and a non-null Premium; otherwise
            // these accesses throw (NullReferenceException or InvalidOperationException) before
            // any request is sent.
            var response = await ApiManager.GetBonusAmount(
                                new GetBonusAmountRequestModel()
                                {
                                    Amount = ApplicationJobOffer.Premium.Value,
                                    StartJobDate = DateOfPremium,
                                    JobOfferID = ApplicationJobOffer.JobOfferId

                                });

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // Parsed off the caller's context, as in GetApplicationJobOffer.
                var model = await Task.Run(() => JsonConvert.DeserializeObject<GetBonusAmountResponseModel>(content));

                if (model.BaseResponseModelStatus == ApplicantApp.Services.ApiModels.BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(model.BaseErrorMessage))
                {
                    ShowErrorMessage(model.BaseErrorMessage);
                }
                else if (model.ModelStateErrors != null && model.ModelStateErrors.Any())
                {
                    ShowErrorMessage(model.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (model.BaseResponseModelStatus == ApplicantApp.Services.ApiModels.BaseResponseModelStatus.Success)
                {
                    // The result is returned but not stored on the view model, so the caller must
                    // keep it.
                    return model;
                }
            }
            // Null covers an HTTP failure, both error branches (which also show a message), and a
            // status that is neither Error nor Success.
            return null;
        }



        public async Task<bool> GetLanguageJobCompensation()
        {
            // The request carries no parameters, so the lookup does not depend on the loaded
            // offer.
            var response = await ApiManager.GetLanguageJobCompensation();

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                var model = await Task.Run(() => JsonConvert.DeserializeObject<GetLanguageJobCompensationResponseModel>(content));

                if (model.BaseResponseModelStatus == ApplicantApp.Services.ApiModels.BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(model.BaseErrorMessage))
                {
                    ShowErrorMessage(model.BaseErrorMessage);
                }
                else if (model.ModelStateErrors != null && model.ModelStateErrors.Any())
                {
                    ShowErrorMessage(model.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (model.BaseResponseModelStatus == ApplicantApp.Services.ApiModels.BaseResponseModelStatus.Success)
                {
                    // Stored whole, including status fields; returning true means the property now
                    // holds this response.
                    LanguageJobCompensation = model;

                    return true;
                }
            }
            return false;
        }


    }
}
