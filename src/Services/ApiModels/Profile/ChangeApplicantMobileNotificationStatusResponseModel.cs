/*
 * Response to the mobile notification change, adding nothing to the shared envelope.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class ChangeApplicantMobileNotificationStatusResponseModel : BaseResponseModel
    {
    }
}
