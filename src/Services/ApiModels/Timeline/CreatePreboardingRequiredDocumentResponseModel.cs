/*
 * Response to a preboarding document upload, with only the shared envelope fields.
 */
namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class CreatePreboardingRequiredDocumentResponseModel : BaseResponseModel
    {
    }
}
