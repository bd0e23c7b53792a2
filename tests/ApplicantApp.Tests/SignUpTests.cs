/*
 * Tests run email sign-up through its pages up to email verification, then check the code step: a
 * right code opens the tabs and the account can sign in again, a wrong code keeps the page, and
 * after a resend only the new code works. SignUpToTheVerificationPage returns the Store's new
 * applicant, so the tests can read its current code.
 */
using ApplicantApi;
using Host;
using Xunit;

namespace ApplicantApp.Tests
{
    public class SignUpTests : PhoneTest
    {
        /// <summary>
        /// Signs up with e-mail through the identity page and its terms pages, up to the e-mail
        /// verification page; the new applicant.
        /// </summary>
        Applicant SignUpToTheVerificationPage()
        {
            Phone.Start();
            // Each terms page is opened and approved in turn before the consent declaration is
            // ticked.
            Run("tap lbl_Register", "tap stack_CreateProfileWithEmail", "type entry_Email yeni@example.com",
                "type entry_Password Yeni.1234", "type entry_ConfirmPassword Yeni.1234", "tap stack_Continue",
                "type entry_Name deniz", "type entry_Surname kaya", "tap frm_dateofbirth", "date entry_DateOfBirth 1999-05-06",
                "type entry_IdentityNumber 10000000146", "tap stack_TermsOfUse", "tap stack_ReadAndApprove",
                "tap stack_PersonelDataProtection", "tap stack_ReadAndApprove", "tap stack_ECOCDF", "tap stack_ReadAndApprove",
                "tap stack_ConsentDeclaration");
            // Continue reaches the verification page only after every step above has passed.
            Assert.StartsWith("EmailVerificationPage", Phone.Run("tap stack_Continue"));
            return Store.ApplicantByEmail("yeni@example.com");
        }

        [Fact]
        public void SignUpWithEmailVerifiesTheCodeAndTheNewAccountSignsIn()
        {
            var applicant = SignUpToTheVerificationPage();
            // The approvals made on the terms pages are stored on the new applicant.
            Assert.True(applicant.ECOCDF && applicant.ConsentDeclaration);

            Assert.Contains("[tabs]", Run("type entry_VerificationCode " + applicant.EmailVerificationCode, "tap stack_Continue"));
            // The in-memory token is cleared so the new start does not carry the session over.
            App.accessToken = null;
            Phone.Start();
            Assert.Contains("[tabs]", Run("tap lbl_Login", "type entry_Email yeni@example.com", "type entry_Password Yeni.1234", "tap stack_Login"));
        }

        [Fact]
        public void WrongCodeShowsTheServerErrorAndThePageStays()
        {
            SignUpToTheVerificationPage();
            // A wrong code keeps the verification page and shows the server's error.
            string screen = Run("type entry_VerificationCode 000000", "tap stack_Continue");

            Assert.StartsWith("EmailVerificationPage", screen);
            Assert.Contains("[dialog] Hata: Doğrulama kodu hatalı.", screen);
        }

        [Fact]
        public void ResentCodeIsTheOnlyOneAccepted()
        {
            var applicant = SignUpToTheVerificationPage();
            // Copied before the resend, because the resend changes the code on this same record.
            string oldCode = applicant.EmailVerificationCode;
            Run("tap lbl_GetNewVerificationCode", "ok");

            // The old code is refused; ok closes its dialog and the page stays.
            Assert.StartsWith("EmailVerificationPage", Run("type entry_VerificationCode " + oldCode, "tap stack_Continue", "ok"));
            Assert.Contains("[tabs]", Run("type entry_VerificationCode " + applicant.EmailVerificationCode, "tap stack_Continue"));
        }
    }
}
