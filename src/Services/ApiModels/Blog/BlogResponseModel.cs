/*
 * Blog entry adding picture, title, text and url strings to the base response fields; all four
 * start null.
 */
namespace ApplicantApp.Services.ApiModels.Blog
{
    public class BlogResponseModel : BaseResponseModel
    {
        public string Picture { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public string Url { get; set; }
    }
}
