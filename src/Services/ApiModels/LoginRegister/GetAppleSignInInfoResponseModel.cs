/*
 * Holds the stored Apple sign-in name, surname, email and ID. It does not derive from
 * BaseResponseModel.
 */
namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class GetAppleSignInInfoResponseModel
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public string AppleId { get; set; }
    }
}
