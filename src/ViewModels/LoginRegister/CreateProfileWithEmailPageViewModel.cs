/*
 * Validates the sign-up e-mail and password on the device, then asks the server whether that
 * e-mail may start a new account. The local checks run in a fixed order and stop at the first
 * failure, so the user sees one message at a time. The server is called only when every local
 * check passes. The existence status in the server's answer then decides the result: three
 * statuses allow sign-up, and each of the others shows a warning.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Helpers;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels.LoginRegister;

namespace ApplicantApp.ViewModels.LoginRegister
{
    /// <summary>
    /// First step of sign-up with e-mail: checks the e-mail and the chosen password before the
    /// identity page. Failures are shown through ShowErrorMessage and reported as false.
    /// </summary>
    public class CreateProfileWithEmailPageViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Kept as typed; surrounding spaces are removed only for validation and for the request,
        /// not here.
        /// </summary>
        private string _email;

        public string Email
        {
            get { return _email; }
            set
            {
                // Ordinal comparison, so a change of letter case alone counts as a new value and
                // raises a notification.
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

        private string _confirmPassword;

        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set
            {
                if (string.Equals(_confirmPassword, value, StringComparison.Ordinal))
                    return;
                _confirmPassword = value;
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// True when the e-mail may be used for a new account: unknown, known only from a job
        /// e-mail subscription, or an account whose e-mail was never verified (sign-up goes on
        /// through identity verification, as the token errors of the other flows do).
        /// </summary>
        public async Task<bool> CheckApplicantEmailAndPassword()
        {
            // The checks run as empty e-mail, e-mail format, empty password, password rule, then
            // matching confirmation; the first failure shows its message and returns.
            if (string.IsNullOrEmpty(Email))
            {
                ShowErrorMessage(AppResources.EmailCannotBeEmpty, null);
                return false;
            }

            // The trimmed e-mail is validated, so leading or trailing spaces alone do not make the
            // address invalid.
            if (!Validator.IsEmailValid(Email.Trim()))
            {
                ShowErrorMessage(AppResources.InvalidEmail, null);
                return false;
            }

            if (string.IsNullOrEmpty(Password))
            {
                ShowErrorMessage(AppResources.PasswordCannotBeEmpty, null);
                return false;
            }

            // The rule itself lives in Validator; this method only shows the fixed message when
            // the rule fails.
            if (!Validator.IsPasswordValid(Password))
            {
                ShowErrorMessage("Şifren en az bir harf ve bir rakam içermeli.", null);
                return false;
            }

            // Ordinal, case-sensitive comparison; an unset ConfirmPassword (null) never matches
            // the non-empty Password that has already passed the checks above.
            if (!string.Equals(Password, ConfirmPassword, StringComparison.Ordinal))
            {
                ShowErrorMessage("Şifreler birbiriyle aynı değil.", null);
                return false;
            }

            // Sends the trimmed e-mail, but the password and its confirmation go unchanged; both
            // are already known to be equal.
            HttpResponseMessage response = await ApiManager.CheckApplicantEmailAndPassword(
                new CheckApplicantEmailAndPasswordRequestModel()
                {
                    Email = Email.Trim(),
                    Password = Password,
                    ConfirmPassword = ConfirmPassword
                });

            // A null outModel skips the switch and ends in the final false without any message
            // from this method.
            var outModel = await this.Read<CheckApplicantEmailAndPasswordResponseModel>(response);
            if (outModel != null)
            {
                // The three accepted statuses return true at once; every other status shows a
                // message and breaks out to the final false.
                switch (outModel.CheckEmailExistingStatus)
                {
                    case CheckEmailExistingStatus.DoesNotExist:
                    case CheckEmailExistingStatus.EmailSubscription:
                    case CheckEmailExistingStatus.UserHasNoEmailVerification:
                        return true;
                    case CheckEmailExistingStatus.EmailExist:
                        ShowErrorMessage("Bu e-posta adresiyle kayıtlı bir hesap var. Giriş yapabilirsin.", AppResources.Warning);
                        break;
                    case CheckEmailExistingStatus.Deactive:
                        ShowErrorMessage("Bu e-posta adresine bağlı hesap aktif değil.", AppResources.Warning);
                        break;
                    case CheckEmailExistingStatus.AccountClosed:
                        // The closing date is written as a two-digit day, a two-digit month and a
                        // four-digit year, joined by dots.
                        ShowErrorMessage("Bu e-posta adresine bağlı hesap " +
                                         outModel.AccountClosedDate.ToString("dd.MM.yyyy") + " tarihinde kapatıldı.", AppResources.Warning);
                        break;
                    // Any status not named above ends here with the generic message.
                    default:
                        ShowErrorMessage("Bir sorun oluştu.Lütfen daha sonra tekrar dene.", null);
                        break;
                }
            }

            // Reached after every warning, and when the answer could not be read.
            return false;
        }
    }
}
