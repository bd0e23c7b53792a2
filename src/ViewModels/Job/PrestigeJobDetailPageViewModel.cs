using System;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels.Job;

namespace ApplicantApp.ViewModels.Job
{
    /// <summary>
    /// Loads a featured job advert; applying works as on an ordinary advert.
    /// </summary>
    public class PrestigeJobDetailPageViewModel : JobDetailPageViewModel
    {
        /// <summary>
        /// The detail route takes the advert's Id under the name JobId.
        /// </summary>
        public async Task<GetPrestigeJobDetailResponseModel> GetPrestigeJobById(Guid jobAdId)
        {
            var response = await ApiManager.GetPrestigeJobDetail(new GetPrestigeJobDetailRequestModel { JobId = jobAdId });
            return await this.Read<GetPrestigeJobDetailResponseModel>(response);
        }
    }
}
