using System;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels.Job;
using ApplicantApp.Services.ApiModels.Profile;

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
            getApplicantDeficiencyInfoResponseModel = await this.Read<GetApplicantDeficiencyInfoResponseModel>(response);
            return getApplicantDeficiencyInfoResponseModel != null;
        }

        /// <summary>
        /// The detail route takes the advert's Id under the name JobId.
        /// </summary>
        public async Task<GetJobDetailResponseModel> GetJobDetail(Guid jobAdId)
        {
            var response = await ApiManager.GetJobDetail(new GetJobDetailRequestModel { JobId = jobAdId });
            return await this.Read<GetJobDetailResponseModel>(response);
        }
    }
}
