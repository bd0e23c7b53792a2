/*
 * Response to changing the email notification status; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile.Settings
{
    public class ChangeApplicantEmailNotificationStatusResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
