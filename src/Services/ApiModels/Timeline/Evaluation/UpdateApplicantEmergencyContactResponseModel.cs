/*
 * Response to an emergency contact update, with only envelope fields.
 */
namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class UpdateApplicantEmergencyContactResponseModel : BaseResponseModel
    {
    }
}
