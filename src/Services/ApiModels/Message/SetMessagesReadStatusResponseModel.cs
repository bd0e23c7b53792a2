/*
 * Adds no fields; the result of marking messages read lives only in BaseResponseModel.
 */
namespace ApplicantApp.Services.ApiModels.Message
{
    public class SetMessagesReadStatusResponseModel : BaseResponseModel
    {
    }
}
