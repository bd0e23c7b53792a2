/*
 * Handles sign-in against the token endpoint, with an email/password path and an Apple ID path,
 * along with Apple account info lookup, Apple account merge and requests for a password-change
 * email code. GetToken reads its credentials from the bindable Email, Password and RememberMe
 * properties, so the view must set them before calling it. A successful token call sets
 * App.AccessToken in memory and, depending on the path and RememberMe, writes the token and email
 * to App.Database's cache under fixed string keys. Failures either show a message through the base
 * class's ShowErrorMessage or hand error codes back to the caller.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Dependency;
using ApplicantApp.Helpers;
using ApplicantApp.Models;
using ApplicantApp.Resources;
using ApplicantApp.Services;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.LoginRegister;
using ApplicantApp.Services.ApiModels.Profile;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ApplicantApp.ViewModels.LoginRegister
{
    public class LoginPageViewModel : BaseViewModel
    {
        #region Properties

        private string _email;

        public string Email
        {
            get { return _email; }
            set
            {
                // The setters here skip equal values, so bindings get PropertyChanged only on a
                // real change.
                if (string.Equals(_email, value, StringComparison.Ordinal))
                    return;
                _email = value;
                OnPropertyChanged();
            }
        }

        private string _password;

        public string Password
        {
            get { return _password; }
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal))
                    return;
                _password = value;
                OnPropertyChanged();
            }
        }

        private bool _rememberMe;

        public bool RememberMe
        {
            get { return _rememberMe; }
            set
            {
                if (_rememberMe == value)
                    return;
                _rememberMe = value;
                OnPropertyChanged();
            }
        }

        private int _tryCount;

        public int TryCount
        {
            get { return _tryCount; }
            set
            {
                if (_tryCount == value)
                    return;
                _tryCount = value;
                OnPropertyChanged();
            }
        }

        private GetTokenResponseModel _getTokenResponseModel;

        /// <summary>
        /// Holds the last successful response from GetToken and is assigned only after
        /// App.AccessToken has been set.
        /// </summary>
        public GetTokenResponseModel getTokenResponseModel
        {
            get { return _getTokenResponseModel; }
            set
            {
                if (Equals(_getTokenResponseModel, value))
                    return;
                _getTokenResponseModel = value;
                OnPropertyChanged();
            }
        }

        #endregion

        public LoginPageViewModel()
        {
        }

        /// <summary>
        /// api login
        /// </summary>
        public async Task<(bool isSuccess, string error)> GetToken()
        {
            // Validation stops at the first check that fails, shows its message and returns an
            // empty error string, so a caller can tell a local failure from a server error code.
            // Emptiness is checked on the raw values, while the values sent are trimmed.
            if (string.IsNullOrEmpty(Email))
            {
                ShowErrorMessage(AppResources.EmailCannotBeEmpty, null);
                return (false, "");
            }

            var isEmailValid = Validator.IsEmailValid(Email);
            if (!isEmailValid)
            {
                ShowErrorMessage(AppResources.InvalidEmail, null);
                return (false, "");
            }

            if (string.IsNullOrEmpty(Password))
            {
                ShowErrorMessage(AppResources.PasswordCannotBeEmpty, null);
                return (false, "");
            }

            // The password grant type asks the token endpoint to exchange the user name and
            // password for a token, and surrounding spaces are trimmed from both credentials.
            GetTokenRequestModel inmodel = new GetTokenRequestModel()
            {
                GrantType = "password",
                UserName = Email.Trim(),
                Password = Password.Trim()
            };

            HttpResponseMessage response = await ApiManager.GetToken(inmodel);

            if (response.IsSuccessStatusCode)
            {
                string responseString = await response.Content.ReadAsStringAsync();
                var json = await Task.Run(() => JsonConvert.DeserializeObject<GetTokenResponseModel>(responseString));

                // With RememberMe set, each key is deleted before its save, so an earlier entry
                // under the same key is removed before the new one is written. The cached token
                // JSON carries an absolute expiry: an ExpireIn of 60 received at 10:00 local time
                // is stored as 11:00.
                if (RememberMe)
                {
                    await App.Database.DeleteCacheItemAsync("AccessToken");
                    await App.Database.SaveCacheItemAsync(new CacheItem()
                    {
                        Key = "AccessToken",
                        Value = JsonConvert.SerializeObject(new TokenModel()
                        {
                            AccessToken = json.AccessToken,
                            ExpireDate =
                                DateTime.Now.AddMinutes(
                                    Convert.ToInt32(json.ExpireIn))
                        })
                    });

                    await App.Database.DeleteCacheItemAsync("RememberEmail");

                    await App.Database.SaveCacheItemAsync(new CacheItem()
                    {
                        Key = "RememberEmail",
                        Value = Email.Trim()
                    });
                }
                else
                {
                    // Without RememberMe only the remembered email is removed, and a token cached
                    // by an earlier remembered login stays in the cache.
                    await App.Database.DeleteCacheItemAsync("RememberEmail");
                }

                // The in-memory token is set on both branches and takes its own DateTime.Now
                // reading, so its expiry can differ from the cached copy by however long the
                // database calls took.
                App.AccessToken = new TokenModel()
                {
                    AccessToken = json.AccessToken,
                    ExpireDate = DateTime.Now.AddMinutes(
                        Convert.ToInt32(json.ExpireIn))
                };
                getTokenResponseModel = json;
                return (true, "");
            }

            string errorResponse = await response.Content.ReadAsStringAsync();
            // Error bodies are read with the same model as success, since the error and
            // error_description fields are on it. A non-JSON or empty body leaves tokenError null,
            // and is reported with the status reason instead.
            var tokenError = await Task.Run(() => ReadTokenError(errorResponse));

            if (tokenError == null)
            {
                ShowErrorMessage(response.ReasonPhrase, AppResources.Warning);
                return (false, "");
            }

            // These two codes are not shown as errors. They are only returned in the tuple, so the
            // caller decides what to do with them. Every other code shows its ErrorDescription
            // under the Warning title and is returned as well.
            var notErrorList =
                new string[]
                {
                    "password_expired",
                    "identity_empty"
                };
            if (!notErrorList.Contains(tokenError.Error))
            {
                ShowErrorMessage(tokenError.ErrorDescription, AppResources.Warning);
            }

            return (false, tokenError.Error);
        }

        /// <summary>
        /// Reads a failed token response's {error, error_description} body; a body that is not
        /// that JSON, such as ApiManager's plain-text failures, gives null.
        /// </summary>
        internal static GetTokenResponseModel ReadTokenError(string errorResponse)
        {
            // Catching JsonException covers malformed text, because Json.NET's reader and
            // serialization exceptions both derive from it.
            try
            {
                return JsonConvert.DeserializeObject<GetTokenResponseModel>(errorResponse);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public async Task<(bool isSuccess, string error, string errorDescription)> GetTokenWithAppleID(string appleId,
            string email)
        {
            // Unlike GetToken, this path does no local validation and shows no message. The
            // AppleId goes with the user name under the same password grant, and every outcome is
            // returned for the caller to display.
            GetTokenRequestModel inmodel = new GetTokenRequestModel()
            {
                GrantType = "password",
                AppleId = appleId,
                UserName = email
            };
            HttpResponseMessage response = await ApiManager.GetToken(inmodel);

            if (response.IsSuccessStatusCode)
            {
                string responseString = await response.Content.ReadAsStringAsync();
                var json = await Task.Run(() => JsonConvert.DeserializeObject<GetTokenResponseModel>(responseString));

                // The token is cached here whatever RememberMe holds, and it is also set in memory
                // below.
                await App.Database.SaveCacheItemAsync(new CacheItem()
                {
                    Key = "AccessToken",
                    Value = JsonConvert.SerializeObject(new TokenModel()
                    {
                        AccessToken = json.AccessToken,
                        ExpireDate = DateTime.Now.AddMinutes(
                            Convert.ToInt32(json.ExpireIn))
                    })
                });

                App.AccessToken = new TokenModel()
                {
                    AccessToken = json.AccessToken,
                    ExpireDate = DateTime.Now.AddMinutes(
                        Convert.ToInt32(json.ExpireIn))
                };
                return (true, "", "");
            }

            string errorResponse = await response.Content.ReadAsStringAsync();
            var tokenError = await Task.Run(() => ReadTokenError(errorResponse));

            // A body that is not token-error JSON gives an empty code with the HTTP reason phrase
            // as the description; for example, a plain-text 500 body returns (false, "", "Internal
            // Server Error").
            if (tokenError == null)
                return (false, "", response.ReasonPhrase);
            return (false, tokenError.Error, tokenError.ErrorDescription);
        }

        /// <summary>
        /// Looks up the account details for an Apple ID and caches them as AppleAccount JSON under
        /// the AppleIDSingIn key, replacing any earlier entry. A failed status returns null without
        /// a message.
        /// </summary>
        public async Task<GetAppleSignInInfoResponseModel> GetAppleSignInInfo(string appleId)
        {
            GetAppleSignInInfoRequestModel inmodel = new GetAppleSignInInfoRequestModel()
            {
                AppleId = appleId
            };
            HttpResponseMessage response = await ApiManager.GetAppleSignInInfo(inmodel);

            if (response.IsSuccessStatusCode)
            {
                string responseString = await response.Content.ReadAsStringAsync();
                var json = await Task.Run(() =>
                    JsonConvert.DeserializeObject<GetAppleSignInInfoResponseModel>(responseString));

                // The response fields are mapped onto AppleAccount's fields, with AppleId going to
                // UserId and Surname going to SurName.
                AppleAccount account = new AppleAccount()
                {
                    UserId = json.AppleId,
                    Email = json.Email,
                    Name = json.Name,
                    SurName = json.Surname
                };

                await App.Database.DeleteCacheItemAsync("AppleIDSingIn");
                await App.Database.SaveCacheItemAsync(new CacheItem()
                {
                    Key = "AppleIDSingIn",
                    Value = JsonConvert.SerializeObject(account)
                });

                return json;
            }

            return null;
        }

        /// <summary>
        /// Success is judged by the HTTP status alone, and the response body is never read.
        /// </summary>
        public async Task<bool> GetAppleSignInInfoSave(GetAppleSignInInfoSaveRequestModel inmodel)
        {
            HttpResponseMessage response = await ApiManager.GetAppleSignInInfoSave(inmodel);

            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends the Email property as it stands, with no emptiness or format check.
        /// </summary>
        public async Task<CreateEmailVerificationCodeForPasswordChangeResponseModel>
            CreateEmailVerificationCodeForPasswordChange()
        {
            CreateEmailVerificationCodeForPasswordChangeRequestModel inmodel =
                new CreateEmailVerificationCodeForPasswordChangeRequestModel()
                {
                    Email = Email
                };
            HttpResponseMessage response = await ApiManager.CreateEmailVerificationCodeForPasswordChange(inmodel);

            if (response.IsSuccessStatusCode)
            {
                string responseString = await response.Content.ReadAsStringAsync();
                var outModel =
                    await Task.Run(() =>
                        JsonConvert
                            .DeserializeObject<CreateEmailVerificationCodeForPasswordChangeResponseModel>(
                                responseString));

                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                {
                    ShowErrorMessage(outModel.BaseErrorMessage, null);
                }
                else if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault(), null);
                }
                else if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    // Result codes are looked at only after the common error checks pass. A result
                    // of 1 returns the model, 2 shows AppResources.ApplicantNotFoud under the
                    // Warning title, and 3 or 4 show a literal message not taken from
                    // AppResources. Any other value falls through to null with no message.
                    if (outModel.CreateEmailVerificationCodeForPasswordChangeResult == 3 ||
                        outModel.CreateEmailVerificationCodeForPasswordChangeResult == 4)
                    {
                        ShowErrorMessage("10 dakika sonra yeniden deneyebilirsin.", null);
                    }
                    else if (outModel.CreateEmailVerificationCodeForPasswordChangeResult == 2)
                    {
                        ShowErrorMessage(AppResources.ApplicantNotFoud, AppResources.Warning);
                    }
                    else if (outModel.CreateEmailVerificationCodeForPasswordChangeResult == 1)
                    {
                        return outModel;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the server reports Success with no base message and no
        /// model-state errors. The appleId, username and password arguments are sent as given.
        /// </summary>
        public async Task<bool> AccountMergeWithAppleID(string appleId, string username, string password)
        {
            if (string.IsNullOrEmpty(Password))
            {
                ShowErrorMessage(AppResources.PasswordCannotBeEmpty, null);
                return false;
            }

            AccountMergeWithAppleIdInModel inmodel =
                new AccountMergeWithAppleIdInModel()
                {
                    AppleId = appleId,
                    Username = username,
                    Password = password
                };
            HttpResponseMessage response = await ApiManager.AccountMergeWithAppleID(inmodel);

            if (response.IsSuccessStatusCode)
            {
                string responseString = await response.Content.ReadAsStringAsync();
                var outModel =
                    await Task.Run(() =>
                        JsonConvert
                            .DeserializeObject<AccountMergeWithAppleIdOutModel>(responseString));

                // Same order as the other calls: an error status or base message first, then the
                // first model-state message.
                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                {
                    ShowErrorMessage(outModel.BaseErrorMessage, null);
                }
                else if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault(), null);
                }
                else if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
