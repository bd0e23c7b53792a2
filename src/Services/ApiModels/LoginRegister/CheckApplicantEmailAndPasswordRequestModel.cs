/*
 * Holds an email, a password and a confirmation password for checking a new applicant's email.
 * Each JsonProperty name matches its C# name, so renaming a property does not change its wire
 * name.
 */
using Newtonsoft.Json;

namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class CheckApplicantEmailAndPasswordRequestModel
    {
        [JsonProperty(PropertyName = "Email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "Password")]
        public string Password { get; set; }

        /// <summary>
        /// The confirmation is sent as its own field; the model does not check it against Password.
        /// </summary>
        [JsonProperty(PropertyName = "ConfirmPassword")]
        public string ConfirmPassword { get; set; }
    }
}
