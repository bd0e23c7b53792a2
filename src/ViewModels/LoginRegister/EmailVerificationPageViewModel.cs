/*
 * Checks the e-mail verification code the user typed for ApplicantId, asks the server for a new
 * code, and signs in once the code is accepted. ApplicantId must be set before either server call,
 * because both send it exactly as stored. Each server response goes through Read, and a null model
 * there makes the method return false without a message of its own. GetToken hides the inherited
 * method with `new`, so it is reached only through a reference of this type.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels.LoginRegister;
using ApplicantApp.Services.ApiModels.Profile;

namespace ApplicantApp.ViewModels.LoginRegister
{
    /// <summary>
    /// Checks the code sent to the applicant's e-mail, asks for a new one, and signs in with the
    /// Email and Password inherited from LoginPageViewModel once the code is accepted.
    /// </summary>
    public class EmailVerificationPageViewModel : LoginPageViewModel
    {
        #region Properties

        private Guid _applicantId;

        /// <summary>
        /// Sent unchanged by both verification calls; nothing in this class sets it, so the page
        /// has to assign it first.
        /// </summary>
        public Guid ApplicantId
        {
            get { return _applicantId; }
            set
            {
                // Returning early on an equal value raises no PropertyChanged, so bindings only
                // refresh on a real change.
                if (_applicantId == value)
                    return;
                _applicantId = value;
                OnPropertyChanged();
            }
        }

        private string _verificationCode;

        public string VerificationCode
        {
            get { return _verificationCode; }
            set
            {
                // Ordinal comparison treats a change of letter case alone as a change, so it still
                // notifies.
                if (string.Equals(_verificationCode, value, StringComparison.Ordinal))
                    return;
                _verificationCode = value;
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// The page reads only whether sign-in succeeded; the error codes that LoginPageViewModel
        /// leaves to its caller do not arise for a freshly verified account.
        /// </summary>
        public new async Task<bool> GetToken()
        {
            // A caller holding this object as a LoginPageViewModel reaches the base method and
            // gets the full tuple instead of this bool.
            var result = await base.GetToken();
            return result.isSuccess;
        }

        public async Task<bool> CheckApplicantEmailVerificationCode()
        {
            // Whitespace-only input counts as empty, and the check runs before any request is
            // sent.
            if (string.IsNullOrWhiteSpace(VerificationCode))
            {
                ShowErrorMessage("Doğrulama kodu boş bırakılamaz.", null);
                return false;
            }

            // Only the value sent is trimmed; VerificationCode itself keeps any spaces the user
            // typed.
            HttpResponseMessage response = await ApiManager.CheckApplicantEmailVerificationCode(
                new CheckApplicantEmailVerificationCodeRequestModel()
                {
                    ApplicantId = ApplicantId,
                    EmailVerificationCode = VerificationCode.Trim()
                });

            var outModel = await this.Read<CheckApplicantEmailVerificationCodeResponseModel>(response);
            // A null model skips the switch and falls through to return false.
            if (outModel != null)
            {
                // Only EmailVerificationCodeSucceed yields true; any value without its own case
                // falls to the default message.
                switch (outModel.EmailVerificationCodeResponse)
                {
                    case EmailVerificationCodeResponse.EmailVerificationCodeSucceed:
                        return true;
                    case EmailVerificationCodeResponse.EmailVerificationCodeExpired:
                        ShowErrorMessage("Doğrulama kodunun süresi doldu. Yeni kod isteyebilirsin.", AppResources.Warning);
                        break;
                    case EmailVerificationCodeResponse.ApplicantHasNotFound:
                        ShowErrorMessage(AppResources.ApplicantNotFoud, AppResources.Warning);
                        break;
                    default:
                        ShowErrorMessage("Doğrulama kodu hatalı.", AppResources.Warning);
                        break;
                }
            }

            return false;
        }

        public async Task<bool> CreateNewEmailVerificationCode()
        {
            // No local check here, so a new code is requested for whatever ApplicantId holds.
            HttpResponseMessage response = await ApiManager.CreateNewEmailVerificationCode(
                new CreateNewEmailVerificationCodeRequestModel()
                {
                    ApplicantId = ApplicantId
                });

            var outModel = await this.Read<CreateNewEmailVerificationCodeResponseModel>(response);
            // Any non-null model counts as success; none of its fields are read.
            if (outModel != null)
            {
                ShowAlertMessage("Yeni doğrulama kodu e-posta adresine gönderildi.");
                return true;
            }

            return false;
        }
    }
}
