/*
 * Request body carrying one flag for whether mobile notifications are sent.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class ChangeApplicantMobileNotificationStatusRequestModel
    {
        public bool SendNotification { get; set; }
    }
}
