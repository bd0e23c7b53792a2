/*
 * Holds an Apple ID together with a username and password for merging that Apple identity into an
 * existing account.
 */
namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class AccountMergeWithAppleIdInModel
    {
        public string AppleId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
