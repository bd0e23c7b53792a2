using System;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Helpers;
using ApplicantApp.Models;
using ApplicantApp.Services.ApiModels.LoginRegister;
using Newtonsoft.Json;

namespace ApplicantApp.ViewModels.LoginRegister
{
    /// <summary>
    /// Sign-in with the LinkedIn access token that the backend's LinkedIn callback returned.
    /// </summary>
    public class LoginOrRegisterWithLinkedinPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Like LoginPageViewModel.GetTokenWithAppleID: the token is always persisted, and the
        /// server's error code and description are returned for the page to act on, not shown.
        /// </summary>
        public async Task<(bool isSuccess, string error, string errorDescription)> GetToken(string linkedInAccessToken)
        {
            HttpResponseMessage response = await ApiManager.GetToken(new GetTokenRequestModel()
            {
                GrantType = "password",
                LinkedinAccessToken = linkedInAccessToken
            });

            string responseString = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                var json = await Task.Run(() => JsonConvert.DeserializeObject<GetTokenResponseModel>(responseString));
                var token = new TokenModel()
                {
                    AccessToken = json.AccessToken,
                    ExpireDate = DateTime.Now.AddMinutes(Convert.ToInt32(json.ExpireIn))
                };

                await App.Database.SaveCacheItemAsync(new CacheItem()
                {
                    Key = "AccessToken",
                    Value = JsonConvert.SerializeObject(token)
                });

                App.AccessToken = token;
                return (true, "", "");
            }

            // ApiManager's own failures (no connection) carry a plain-text body, not {error,
            // error_description}; that text is then the description shown by the page.
            var error = LoginPageViewModel.ReadTokenError(responseString);

            return (false, error?.Error ?? "", error?.ErrorDescription ?? responseString);
        }
    }
}
