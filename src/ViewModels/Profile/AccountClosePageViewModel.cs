/*
 * Sends the bound password and closure reason to the close-account endpoint and turns the reply
 * into a success flag plus a message for the user. The HTTP response is parsed here rather than
 * through Read, so each failure path, whether an HTTP status, the error fields or an unknown
 * result code, ends in one of the fixed messages or the server's own text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Profile.Settings;
using Newtonsoft.Json;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// Closes the signed-in applicant's account with the password and reason bound on the page.
    /// </summary>
    public class AccountClosePageViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// True for accounts without a password of their own; the password is then not asked.
        /// </summary>
        public bool LinkedInDefaultPassword { get; set; }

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

        private string _accountClosureReason;
        public string AccountClosureReason
        {
            get { return _accountClosureReason; }
            set
            {
                if (string.Equals(_accountClosureReason, value, StringComparison.Ordinal))
                    return;
                _accountClosureReason = value;
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// Returns whether the account was closed, and the message to show the user either way.
        /// </summary>
        public async Task<(bool, string)> CloseApplicantAccount()
        {
            var response = await ApiManager.CloseApplicantAccount(new CloseApplicantAccountRequestModel
            {
                Password = Password,
                AccountClosureReason = AccountClosureReason
            });

            // A non-success HTTP status skips all parsing and falls to the generic message at the
            // end.
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                // Deserialization runs on a thread-pool task, keeping the JSON work off the
                // calling thread.
                var outModel = await Task.Run(() => JsonConvert.DeserializeObject<CloseApplicantAccountResponseModel>(json));

                // Errors are checked in order: an error status or any base error message wins,
                // then the first message of the first model-state entry, and only then the closure
                // result.
                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(outModel.BaseErrorMessage))
                    return (false, outModel.BaseErrorMessage);
                if (outModel.ModelStateErrors != null && outModel.ModelStateErrors.Any())
                    return (false, outModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                if (outModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    // The result code is cast to the enum; a code with no case here, or a status
                    // other than Success, falls through to the generic message.
                    switch ((AccountClosureResult)outModel.AccountClosureResult)
                    {
                        case AccountClosureResult.Success:
                            return (true, "Hesabın kapatıldı.");
                        case AccountClosureResult.PasswordIsWrong:
                            return (false, "Şifreni yanlış girdin.");
                        case AccountClosureResult.ApplicantNotFound:
                            return (false, "Hesabın bulunamadı.");
                    }
                }
            }

            return (false, "Bir sorun oluştu.Lütfen daha sonra tekrar dene.");
        }
    }
}
