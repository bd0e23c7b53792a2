/*
 * Request body carrying one flag that turns applicant email sending on or off.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class ChangeApplicantEmailNotificationStatusRequestModel
    {
        public bool SendEmail { get; set; }
    }
}
