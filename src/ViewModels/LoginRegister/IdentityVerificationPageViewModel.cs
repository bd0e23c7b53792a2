/*
 * Holds the sign-up form for a new applicant: name, surname, birth date, identity number and
 * consent switches. It also holds the e-mail and password, or the LinkedIn or Apple id, set from
 * the earlier sign-up step. CreateApplicant checks the fields locally in a fixed order, and the
 * first failure shows its message and returns false. Only then does it send the request. The
 * server's CreateApplicantResult is mapped to a message, and on Success the new ApplicantId is
 * stored for the verification page.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using ApplicantApp.Services.ApiModels.LoginRegister;

namespace ApplicantApp.ViewModels.LoginRegister
{
    /// <summary>
    /// Identity data and consents of a new applicant, and the account creation itself. E-mail and
    /// password (or the LinkedIn / Apple id) come from the previous sign-up step.
    /// </summary>
    public class IdentityVerificationPageViewModel : BaseViewModel
    {
        #region Properties

        private string _name;

        /// <summary>
        /// Stored as typed; CreateApplicant trims it only when building the request.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged();
            }
        }

        private string _surname;

        public string Surname
        {
            get { return _surname; }
            set
            {
                if (string.Equals(_surname, value, StringComparison.Ordinal))
                    return;
                _surname = value;
                OnPropertyChanged();
            }
        }

        private string _email;

        /// <summary>
        /// May be null; CreateApplicant sends it through ?.Trim(), so null stays null and other
        /// values lose surrounding spaces.
        /// </summary>
        public string Email
        {
            get { return _email; }
            set
            {
                if (string.Equals(_email, value, StringComparison.Ordinal))
                    return;
                _email = value;
                OnPropertyChanged();
            }
        }

        private string _password;

        /// <summary>
        /// Sent untrimmed and not checked in this class, unlike Email, so any spaces stay part of
        /// the password.
        /// </summary>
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

        private string _linkedinId;

        /// <summary>
        /// Neither this id nor AppleId is checked here; both are copied into the request as they
        /// are.
        /// </summary>
        public string LinkedinId
        {
            get { return _linkedinId; }
            set
            {
                if (string.Equals(_linkedinId, value, StringComparison.Ordinal))
                    return;
                _linkedinId = value;
                OnPropertyChanged();
            }
        }

        private string _appleId;

        public string AppleId
        {
            get { return _appleId; }
            set
            {
                if (string.Equals(_appleId, value, StringComparison.Ordinal))
                    return;
                _appleId = value;
                OnPropertyChanged();
            }
        }

        private string _identityNumber;

        /// <summary>
        /// Kept as a string and sent untrimmed, so it reaches Validator.IsTCValid and the server
        /// with any spaces the user typed.
        /// </summary>
        public string IdentityNumber
        {
            get { return _identityNumber; }
            set
            {
                if (string.Equals(_identityNumber, value, StringComparison.Ordinal))
                    return;
                _identityNumber = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stays default(DateTime) until the user picks a date.
        /// </summary>
        private DateTime _dateOfBirth;

        /// <summary>
        /// CreateApplicant sends only DateOfBirth.Date, so any time-of-day part is dropped.
        /// </summary>
        public DateTime DateOfBirth
        {
            get { return _dateOfBirth; }
            set
            {
                if (_dateOfBirth == value)
                    return;
                _dateOfBirth = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Terms of use and personal data protection are approved here only; the request carries
        /// no field for them, so they gate the request on this side.
        /// </summary>
        private bool _termsOfUse;

        public bool TermsOfUse
        {
            get { return _termsOfUse; }
            set
            {
                if (_termsOfUse == value)
                    return;
                _termsOfUse = value;
                OnPropertyChanged();
            }
        }

        private bool _personnelDataProtection;

        public bool PersonnelDataProtection
        {
            get { return _personnelDataProtection; }
            set
            {
                if (_personnelDataProtection == value)
                    return;
                _personnelDataProtection = value;
                OnPropertyChanged();
            }
        }

        private bool _ecocdf;

        /// <summary>
        /// Sent to the server but not required locally; only TermsOfUse and PersonnelDataProtection
        /// block the request.
        /// </summary>
        public bool ECOCDF
        {
            get { return _ecocdf; }
            set
            {
                if (_ecocdf == value)
                    return;
                _ecocdf = value;
                OnPropertyChanged();
            }
        }

        private bool _consentDeclaration;

        /// <summary>
        /// Like ECOCDF, this value is passed on and may be false without stopping CreateApplicant.
        /// </summary>
        public bool ConsentDeclaration
        {
            get { return _consentDeclaration; }
            set
            {
                if (_consentDeclaration == value)
                    return;
                _consentDeclaration = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set from the response of a successful CreateApplicant; the e-mail verification page
        /// needs it.
        /// </summary>
        private Guid _applicantId;

        /// <summary>
        /// Written only on Success; every failing call leaves the previous value in place.
        /// </summary>
        public Guid ApplicantId
        {
            get { return _applicantId; }
            set
            {
                if (_applicantId == value)
                    return;
                _applicantId = value;
                OnPropertyChanged();
            }
        }

        #endregion

        public async Task<bool> CreateApplicant()
        {
            // Each check returns early, so only the first problem is reported: with an empty name
            // and no date, only the name message appears.
            if (string.IsNullOrWhiteSpace(Name) || string.IsNullOrWhiteSpace(Surname))
            {
                ShowErrorMessage("Ad ve soyad boş bırakılamaz.", null);
                return false;
            }

            // Runs before the identity check, so a missing birth date is reported ahead of a bad
            // identity number.
            if (DateOfBirth == default(DateTime))
            {
                ShowErrorMessage("Doğum tarihini seçmelisin.", null);
                return false;
            }

            // The IsNullOrEmpty test short-circuits, so Validator.IsTCValid is never called with
            // null or an empty string.
            if (string.IsNullOrEmpty(IdentityNumber) || !Validator.IsTCValid(IdentityNumber))
            {
                ShowErrorMessage("Geçerli bir T.C. kimlik numarası girmelisin.", null);
                return false;
            }

            // Both switches must be on; either one off shows the same single message.
            if (!TermsOfUse || !PersonnelDataProtection)
            {
                ShowErrorMessage("Devam etmek için kullanım koşullarını ve kişisel verilerin korunması metnini onaylamalısın.", null);
                return false;
            }

            // Name and Surname can be trimmed without null checks here because the first check
            // already rejected null and whitespace.
            HttpResponseMessage response = await ApiManager.CreateApplicant(new CreateApplicantRequestModel()
            {
                Email = Email?.Trim(),
                Password = Password,
                Name = Name.Trim(),
                Surname = Surname.Trim(),
                DateOfBirth = DateOfBirth.Date,
                IdentityNo = IdentityNumber,
                LinkedInId = LinkedinId,
                AppleId = AppleId,
                ECOCDF = ECOCDF,
                ConsentDeclaration = ConsentDeclaration
            });

            var outModel = await this.Read<CreateApplicantResponseModel>(response);
            if (outModel != null)
            {
                // Success is the only case that returns true, and the only one that sets
                // ApplicantId; every other case shows one message and falls to return false.
                switch (outModel.CreateApplicantResult)
                {
                    case CreateApplicantResults.Success:
                        ApplicantId = outModel.ApplicantId;
                        return true;
                    case CreateApplicantResults.IdentityIsExist:
                        ShowErrorMessage("Bu T.C. kimlik numarasıyla kayıtlı bir hesap var.", null);
                        break;
                    case CreateApplicantResults.MernisIncompatible:
                        ShowErrorMessage("Kimlik bilgilerin doğrulanamadı. Lütfen bilgilerini kontrol et.", null);
                        break;
                    case CreateApplicantResults.MernisNameInCompatible:
                        ShowErrorMessage("Adın kimlik bilgilerinle uyuşmuyor.", null);
                        break;
                    case CreateApplicantResults.MernisSurnameInCompatible:
                        ShowErrorMessage("Soyadın kimlik bilgilerinle uyuşmuyor.", null);
                        break;
                    case CreateApplicantResults.ApplicantHasEmployeeRecord:
                        ShowErrorMessage("Çalışan kaydın bulunduğu için aday hesabı oluşturulamıyor.", null);
                        break;
                    case CreateApplicantResults.AccountClosed:
                        ShowErrorMessage("Bu bilgilere bağlı hesap kapatılmış.", null);
                        break;
                    default: // MernisHasNoResponse, MernisServiceReturnedError
                        ShowErrorMessage("Kimlik doğrulanırken bir sorun oluştu. Lütfen daha sonra tekrar dene.", null);
                        break;
                }
            }

            return false;
        }
    }
}
