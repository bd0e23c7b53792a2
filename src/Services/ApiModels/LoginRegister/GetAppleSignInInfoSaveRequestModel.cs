/*
 * Has the same four fields as the Apple sign-in info response, used to send those details for
 * saving.
 */
namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class GetAppleSignInInfoSaveRequestModel
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public string AppleId { get; set; }
    }
}
