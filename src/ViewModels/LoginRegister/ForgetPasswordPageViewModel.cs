/*
 * Sets a new password for an applicant, using the id and verification code that the caller passes
 * in. CreateNewApplicantPassword runs three local checks in a fixed order: empty, format, then
 * match. The first check that fails shows its message and stops the method before any request is
 * sent. After the request, the server's PasswordChangeResult is mapped to a message, and only
 * Success returns true.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels.Profile;

namespace ApplicantApp.ViewModels.LoginRegister
{
    /// <summary>
    /// Sets a new password with the code checked on the e-mail verification page.
    /// </summary>
    public class ForgetPasswordPageViewModel : BaseViewModel
    {
        #region Properties

        private string _newPassword;

        public string NewPassword
        {
            get { return _newPassword; }
            set
            {
                if (string.Equals(_newPassword, value, StringComparison.Ordinal))
                    return;
                _newPassword = value;
                OnPropertyChanged();
            }
        }

        private string _confirmNewPassword;

        public string ConfirmNewPassword
        {
            get { return _confirmNewPassword; }
            set
            {
                if (string.Equals(_confirmNewPassword, value, StringComparison.Ordinal))
                    return;
                _confirmNewPassword = value;
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// Neither parameter is checked here; both go into the request exactly as given.
        /// </summary>
        public async Task<bool> CreateNewApplicantPassword(Guid applicantId, string verificationCode)
        {
            // IsNullOrEmpty lets a password made only of spaces through to the format check.
            if (string.IsNullOrEmpty(NewPassword))
            {
                ShowErrorMessage(AppResources.PasswordCannotBeEmpty, null);
                return false;
            }

            // Runs only after the empty check, so Validator.IsPasswordValid never receives null or
            // an empty string.
            if (!Validator.IsPasswordValid(NewPassword))
            {
                ShowErrorMessage("Şifren en az bir harf ve bir rakam içermeli.", null);
                return false;
            }

            // The comparison is exact and case-sensitive, so "abc1" and "ABC1" are rejected, and a
            // null ConfirmNewPassword never equals a non-empty NewPassword.
            if (!string.Equals(NewPassword, ConfirmNewPassword, StringComparison.Ordinal))
            {
                ShowErrorMessage("Şifreler birbiriyle aynı değil.", null);
                return false;
            }

            HttpResponseMessage response = await ApiManager.CreateNewApplicantPassword(
                new CreateNewApplicantPasswordRequestModel()
                {
                    ApplicantId = applicantId,
                    NewPassword = NewPassword,
                    ConfirmNewPassword = ConfirmNewPassword,
                    EmailVerificationCode = verificationCode
                });

            var outModel = await this.Read<CreateNewApplicantPasswordResponseModel>(response);
            if (outModel != null)
            {
                // The raw value is cast to PasswordChangeResult, so a number with no matching case
                // still ends in the default message.
                switch ((PasswordChangeResult)outModel.PasswordChangeResult)
                {
                    case PasswordChangeResult.Success:
                        return true;
                    case PasswordChangeResult.HaveSamePasswordBefore:
                        ShowErrorMessage("Yeni şifren daha önce kullandığın şifrelerden farklı olmalı.", AppResources.Warning);
                        break;
                    case PasswordChangeResult.NotInMinTime:
                        ShowErrorMessage("Şifreni kısa süre önce değiştirdin. Lütfen daha sonra tekrar dene.", AppResources.Warning);
                        break;
                    default:
                        ShowErrorMessage("Bir sorun oluştu.Lütfen daha sonra tekrar dene.", null);
                        break;
                }
            }

            // False covers every local check failure, a null model from Read, and every result
            // other than Success.
            return false;
        }
    }
}
