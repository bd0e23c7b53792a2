/*
 * Returns one integer count of the applicant's unread messages.
 */
namespace ApplicantApp.Services.ApiModels.Message
{
    public class GetApplicantUnReadMessagesCountResponseModel : BaseResponseModel
    {
        public int Count { get; set; }
    }
}
