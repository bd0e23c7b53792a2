/*
 * Request payload replacing an old push token with a new one and naming the operating system as a
 * string.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class ModifyApplicantPushTokenRequestModel 
    {
        #region Properties

        public string OldPushToken { get; set; }

        public string NewPushToken { get; set; }

        public string OperationSystem { get; set; }

        #endregion
    }
}
