/*
 * Holds the Apple ID whose stored sign-in details are requested.
 */
namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class GetAppleSignInInfoRequestModel
    {
        public string AppleId { get; set; }
    }
}
