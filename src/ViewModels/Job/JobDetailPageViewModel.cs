using System;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Job;
using ApplicantApp.Services.ApiModels.Profile;
using Newtonsoft.Json;

namespace ApplicantApp.ViewModels.Job
{
    /// <summary>
    /// Loads a job advert and, before applying, the applicant's profile deficiencies. Each call
    /// shows a server error itself and returns null or false.
    /// </summary>
    public class JobDetailPageViewModel : BaseViewModel
    {
        /// <summary>
        /// The last deficiency answer; the page picks the first profile tab from it.
        /// </summary>
        public GetApplicantDeficiencyInfoResponseModel getApplicantDeficiencyInfoResponseModel { get; set; }

        public async Task<bool> GetApplicantDeficiencyInfo()
        {
            var response = await ApiManager.GetApplicantDeficiencyInfo();
            getApplicantDeficiencyInfoResponseModel = await Read<GetApplicantDeficiencyInfoResponseModel>(response);
            return getApplicantDeficiencyInfoResponseModel != null;
        }

        /// <summary>
        /// The detail route takes the advert's Id under the name JobId.
        /// </summary>
        public async Task<GetJobDetailResponseModel> GetJobDetail(Guid jobAdId)
        {
            var response = await ApiManager.GetJobDetail(new GetJobDetailRequestModel { JobId = jobAdId });
            return await Read<GetJobDetailResponseModel>(response);
        }

        /// <summary>
        /// Returns the response only when the status is Success with no error message and no model
        /// state errors; otherwise null, after showing a message for error bodies.
        /// </summary>
        protected async Task<T> Read<T>(System.Net.Http.HttpResponseMessage response) where T : BaseResponseModel
        {
            if (response.IsSuccessStatusCode)
            {
                var resultContent = await response.Content.ReadAsStringAsync();
                var outModel = await Task.Run(() => JsonConvert.DeserializeObject<T>(resultContent));

                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                    ShowErrorMessage(outModel.BaseErrorMessage);
                else if (outModel.ModelStateErrors != null)
                    ShowErrorMessage(outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                else if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return outModel;
            }

            return null;
        }
    }
}
