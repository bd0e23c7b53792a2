using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels;
using Newtonsoft.Json;

namespace ApplicantApp.ViewModels
{
    public static class ResponseReader
    {
        /// <summary>
        /// Reads a response the way every view model does: an Error status or any
        /// BaseErrorMessage, then ModelStateErrors, are shown and give null; only a Success
        /// status returns the model.
        /// </summary>
        public static async Task<T> Read<T>(this BaseViewModel viewModel, HttpResponseMessage response) where T : BaseResponseModel
        {
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                var result = await Task.Run(() => JsonConvert.DeserializeObject<T>(json));
                if (result.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(result.BaseErrorMessage))
                    viewModel.ShowErrorMessage(result.BaseErrorMessage);
                else if (result.ModelStateErrors != null && result.ModelStateErrors.Any())
                    viewModel.ShowErrorMessage(result.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (result.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return result;
            }

            return null;
        }
    }
}
