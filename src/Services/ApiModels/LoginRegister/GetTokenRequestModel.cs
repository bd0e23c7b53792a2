/*
 * Builds a token request whose wire names are lowercase and snake_case, not the C# property names.
 * It carries a username and password, or a LinkedIn token or Apple ID instead, plus a grant type.
 */
using Newtonsoft.Json;

namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class GetTokenRequestModel
    {
        [JsonProperty(PropertyName = "username")]
        public string UserName { get; set; }

        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }

        [JsonProperty(PropertyName = "linkedinaccesstoken")]
        public string LinkedinAccessToken { get; set; }

        [JsonProperty(PropertyName = "appleid")]
        public string AppleId { get; set; }

        /// <summary>
        /// Defaults to "password", so callers send that grant type unless they overwrite it.
        /// </summary>
        [JsonProperty(PropertyName = "grant_type")]
        public string GrantType { get; set; } = "password";
    }
}
