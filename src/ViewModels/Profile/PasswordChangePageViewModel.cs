/*
 * Sends the old, new and confirmation passwords bound on the page in one change request, then
 * turns the server's answer into a message. The three properties only store text and raise change
 * notification. ChangeApplicantPassword reads them as they are at call time and passes them on
 * unchanged.
 */
using System;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels.Profile.Settings;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// Changes the signed-in applicant's password with the three values bound on the page.
    /// </summary>
    public class PasswordChangePageViewModel : BaseViewModel
    {
        #region Properties

        private string _oldPassword;
        public string OldPassword
        {
            get { return _oldPassword; }
            set
            {
                // The comparison is ordinal, so a change in letter case alone counts as a new
                // value and raises PropertyChanged.
                if (string.Equals(_oldPassword, value, StringComparison.Ordinal))
                    return;
                _oldPassword = value;
                OnPropertyChanged();
            }
        }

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
        /// True only when the server reports PasswordChangeResult.Success; every other outcome is
        /// shown as a message.
        /// </summary>
        public async Task<bool> ChangeApplicantPassword()
        {
            var response = await ApiManager.ChangeApplicantPassword(new ChangeApplicantPasswordRequestModel
            {
                OldPassword = OldPassword,
                NewPassword = NewPassword,
                ConfirmNewPassword = ConfirmPassword
            });

            var outModel = await this.Read<ChangeApplicantPasswordResponseModel>(response);
            // A null outModel means Read has already shown the error, so the method just falls
            // through to return false.
            if (outModel != null)
            {
                // The numeric result in the response is cast to PasswordChangeResult. A number
                // that matches no listed case lands in default.
                switch ((PasswordChangeResult)outModel.PasswordChangeResult)
                {
                    case PasswordChangeResult.Success:
                        // Only this case shows an alert rather than an error, and only this case
                        // returns true.
                        ShowAlertMessage(AppResources.SuccessfulyPasswordChanged);
                        return true;
                    case PasswordChangeResult.OldPasswordIsWrong:
                        // The three known refusals are shown with the Warning title, then break
                        // out to return false.
                        ShowErrorMessage("Mevcut şifreni yanlış girdin.", AppResources.Warning);
                        break;
                    case PasswordChangeResult.HaveSamePasswordBefore:
                        ShowErrorMessage("Yeni şifren daha önce kullandığın şifrelerden farklı olmalı.", AppResources.Warning);
                        break;
                    case PasswordChangeResult.NotInMinTime:
                        ShowErrorMessage("Şifreni kısa süre önce değiştirdin. Lütfen daha sonra tekrar dene.", AppResources.Warning);
                        break;
                    default:
                        // Called without a title, unlike the three known refusals.
                        ShowErrorMessage("Bir sorun oluştu.Lütfen daha sonra tekrar dene.");
                        break;
                }
            }

            return false;
        }
    }
}
