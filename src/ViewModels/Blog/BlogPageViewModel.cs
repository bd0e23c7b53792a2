/*
 * Fetches the primary blog picture from the API and turns the HTTP response into a
 * BlogResponseModel. It shows any error the server reports and returns null whenever the result is
 * not a clean success.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Blog;
using Newtonsoft.Json;

namespace ApplicantApp.ViewModels.Blog
{
    public class BlogPageViewModel : BaseViewModel
    {
        public BlogPageViewModel()
        {
        }
        
        /// <summary>
        /// Returns the model only when the HTTP call succeeded, the status is Success and there is
        /// neither an error message nor a model-state error. Every other outcome, including a
        /// status that is neither Error nor Success, falls through to null.
        /// </summary>
        public async Task<BlogResponseModel> GetPrimaryBlogPicture()
        {
            var response = await ApiManager.GetPrimaryBlogPicture();
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                BlogResponseModel blogPictureResponseModel =
                    await Task.Run(() => JsonConvert.DeserializeObject<BlogResponseModel>(content));
                if (blogPictureResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(blogPictureResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(blogPictureResponseModel.BaseErrorMessage);
                }
                else if (blogPictureResponseModel.ModelStateErrors != null && blogPictureResponseModel.ModelStateErrors.Any())
                {
                    // Only the first message of the first model-state entry is shown, and the
                    // remaining errors are dropped.
                    ShowErrorMessage(blogPictureResponseModel.ModelStateErrors.FirstOrDefault().Value
                        .FirstOrDefault());
                }
                else if (blogPictureResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    return blogPictureResponseModel;
                }
            }

            return null;
        }
    }
}
