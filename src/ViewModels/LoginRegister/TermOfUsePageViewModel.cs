/*
 * Fetches the terms of use and the career use and privacy policy texts from the API, each through
 * a call that takes no parameters. Both methods follow the same path. A successful HTTP status is
 * parsed off the calling thread, errors reported by the server are shown through ShowErrorMessage,
 * and the parsed model is returned only on a Success status. Every other outcome returns null.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Services;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.LoginRegister;
using Newtonsoft.Json;

namespace ApplicantApp.ViewModels.LoginRegister
{
    public class TermOfUsePageViewModel : BaseViewModel
    {
        public TermOfUsePageViewModel()
        {
        }

        public async Task<GetTermsOfUseResponseModel> GetTermsOfUse()
        {
            // A failed HTTP status skips parsing and returns null with no message, unlike the
            // server-reported errors below.
            HttpResponseMessage response = await ApiManager.GetTermsOfUse();

            if (response.IsSuccessStatusCode)
            {
                string responseString = await response.Content.ReadAsStringAsync();
                var outModel =
                    await Task.Run(() =>
                        JsonConvert
                            .DeserializeObject<GetTermsOfUseResponseModel>(responseString));

                // Either condition is enough here: a non-empty BaseErrorMessage is shown even when
                // the status is not Error. Model-state errors are checked only when neither
                // condition holds.
                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                {
                    ShowErrorMessage(outModel.BaseErrorMessage, null);
                }
                else if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault(), null);
                }
                else if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    return outModel;
                }
            }

            return null;
        }

        public async Task<GetCareerUseAndPrivacyPolicyResponseModel> GetCareerUseAndPrivacyPolicy()
        {
            HttpResponseMessage response = await ApiManager.GetCareerUseAndPrivacyPolicy();

            if (response.IsSuccessStatusCode)
            {
                string responseString = await response.Content.ReadAsStringAsync();
                var outModel =
                    await Task.Run(() =>
                        JsonConvert.DeserializeObject<GetCareerUseAndPrivacyPolicyResponseModel>(responseString));

                // These are the same checks as in GetTermsOfUse, applied to the policy response
                // model.
                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                {
                    ShowErrorMessage(outModel.BaseErrorMessage, null);
                }
                else if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                {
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
