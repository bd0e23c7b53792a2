/*
 * Fetches the horizontal tool-process stage for an application and hands the parsed model back to
 * the caller without storing it. It follows the same steps as the preboarding fetches: an
 * ApiManager call, a Json.NET parse on a pool thread only for a successful HTTP status, then
 * checks for error status or text, model-state errors and finally a Success status.
 */
using System;
using System.Threading.Tasks;
using ApplicantApp.Services;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Timeline;
using Newtonsoft.Json;
using System.Linq;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    /// <summary>
    /// Derives from BaseViewModel instead of the partial-view base used by the other stage view
    /// models, and keeps no state of its own.
    /// </summary>
    public class ToolProcessPartialViewViewModel : BaseViewModel
    {
        public ToolProcessPartialViewViewModel()
        {

        }
        public async Task<GetHorizontalToolProcessStageResponseModel> GetHorizontalToolProcessStage(Guid applicationId)
        {
            var request = new GetHorizontalToolProcessStageRequestModel();
            request.ApplicationId = applicationId;

            var httpResponse = await ApiManager.GetHorizontalToolProcessStage(request);
            if (httpResponse.IsSuccessStatusCode)
            {
                var response = await httpResponse.Content.ReadAsStringAsync();
                var model = await Task.Run(() => JsonConvert.DeserializeObject<GetHorizontalToolProcessStageResponseModel>(response));

                if (model.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(model.BaseErrorMessage))
                {
                    ShowErrorMessage(model.BaseErrorMessage);
                }
                else if (model.ModelStateErrors != null && model.ModelStateErrors.Any())
                {
                    ShowErrorMessage(model.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                }
                else if (model.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    return model;
                }
            }
            return null;
        }

    }
}
