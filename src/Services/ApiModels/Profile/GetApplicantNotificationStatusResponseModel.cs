/*
 * Response with two independent flags for mobile and email notifications; each is a plain bool
 * that reads false when not set.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class GetApplicantNotificationStatusResponseModel : BaseResponseModel
    {
        #region Constructors

        public GetApplicantNotificationStatusResponseModel()
        {
        }

        #endregion

        #region Properties

        public bool SendMobileNotification { get; set; }

        public bool SendEmailNotification { get; set; }

        #endregion
    }
}
