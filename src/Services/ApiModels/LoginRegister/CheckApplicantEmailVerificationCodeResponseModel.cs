/*
 * Returns the verification result as one EmailVerificationCodeResponse value under a fixed JSON
 * name.
 */
using Newtonsoft.Json;

namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class CheckApplicantEmailVerificationCodeResponseModel : BaseResponseModel
    {
        [JsonProperty(PropertyName = "EmailVerificationCodeResponse")]
        public EmailVerificationCodeResponse EmailVerificationCodeResponse { get; set; }
    }
}
