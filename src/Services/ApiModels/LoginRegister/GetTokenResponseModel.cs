/*
 * Reads a token response by its snake_case field names, and is not derived from BaseResponseModel.
 * A success fills AccessToken and ExpireIn, while a failure fills Error and ErrorDescription.
 */
using Newtonsoft.Json;

namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class GetTokenResponseModel
    {
        [JsonProperty(PropertyName = "access_token")] public string AccessToken { get; set; }
        /// <summary>
        /// ExpireIn is typed as a string, so any expiry arithmetic must parse it first.
        /// </summary>
        [JsonProperty(PropertyName = "expires_in")] public string ExpireIn { get; set; }

        [JsonProperty(PropertyName = "error")] public string Error { get; set; }
        [JsonProperty(PropertyName = "error_description")] public string ErrorDescription { get; set; }
    }
}
