/*
 * Tests walk the sign-in paths: email and password with remember me, wrong input, a stopped
 * server, an expired password reset, and LinkedIn and Apple accounts. Screens are matched by the
 * page name they start with, and server data such as verification codes is read from the Store.
 * LinkedinRedirect and the Apple tests show the Apple option only on iOS.
 */
using System.Linq;
using ApplicantApp.Resources;
using Host;
using Xunit;

namespace ApplicantApp.Tests
{
    public class SignInTests : PhoneTest
    {
        static string SignIn(string email, string password)
        {
            return Run("type entry_Email " + email, "type entry_Password " + password, "tap stack_Login");
        }

        [Fact]
        public void SignInWithRememberMeOpensTheTabsAndTheNextStartToo()
        {
            Phone.Start();
            // Remember me makes the sign-in cache its token, which is what lets the next start
            // open the tabs.
            Run("tap lbl_Login", "tap switch_RememberMe");

            Assert.Contains("[tabs]", SignIn("aday@example.com", "Aday.1234"));
            App.accessToken = null; // a new start reads the token from the cache
            Phone.Start();
            Assert.Contains("[tabs]", Phone.Screen());
        }

        [Fact]
        public void EmptyEmailShowsEmailCannotBeEmpty()
        {
            Phone.Start();

            // The message comes from the app's resources, so the test follows its text.
            Assert.Contains("[dialog] Hata: " + AppResources.EmailCannotBeEmpty, Run("tap lbl_Login", "tap stack_Login"));
        }

        [Fact]
        public void WrongPasswordShowsTheServerErrorAndThePageStays()
        {
            Phone.Start();
            Phone.Run("tap lbl_Login");
            string screen = SignIn("aday@example.com", "Yanlis.1234");

            Assert.StartsWith("LoginPage", screen);
            Assert.Contains("[dialog] Uyarı: E-posta adresi veya şifre hatalı.", screen);
        }

        [Fact]
        public void WithTheServerDownSignInWarnsAndThePageStays()
        {
            Phone.Start();
            Phone.Run("tap lbl_Login");
            // The server stops after the login page is open; the attempt must leave the page in
            // place and print no error line.
            Server.StopAsync().Wait();
            string screen = SignIn("aday@example.com", "Aday.1234");

            Assert.StartsWith("LoginPage", screen);
            Assert.DoesNotContain(Printed(), line => line.StartsWith("[error]"));
        }

        [Fact]
        public void ExpiredPasswordIsResetWithTheCodeAndOnlyTheNewOneSignsIn()
        {
            Phone.Start();
            Phone.Run("tap lbl_Login");
            // This account's password has expired, so sign-in shows the expiry popup instead of
            // the tabs.
            Assert.StartsWith("PasswordExpireMessagePopup", SignIn("eski@example.com", "Eski.1234"));
            Assert.StartsWith("EmailVerificationPage", Phone.Run("tap span_goto_newpassword"));
            // The code comes from the Store's record for this account.
            Run("type entry_VerificationCode " + Store.ApplicantByEmail("eski@example.com").EmailVerificationCode, "tap stack_Continue");
            string screen = Run("type entry_NewPassword Yeni.5678", "type entry_ConfirmNewPassword Yeni.5678", "tap stack_Save");

            Assert.StartsWith("MainPage", screen);
            Assert.Contains("[dialog] Bilgi: " + AppResources.SuccessfulyPasswordChanged, screen);
            Run("ok", "tap lbl_Login");
            // The old password leaves the login page open; ok closes its dialog before the new
            // password signs in.
            Assert.StartsWith("LoginPage", SignIn("eski@example.com", "Eski.1234"));
            Phone.Run("ok");
            Assert.Contains("[tabs]", SignIn("eski@example.com", "Yeni.5678"));
        }

        string LinkedinRedirect(string linkedinId)
        {
            Phone.Start();
            // Not on iOS, so the register page has no Apple option.
            Assert.DoesNotContain("stk_signinapple", Run("tap lbl_Register"));
            Phone.Run("tap grid_CreateProfileWithLinkedin");
            // Navigating the web view to the server's LinkedIn callback, with the code naming the
            // account, ends the sign-in.
            return Phone.Run("navigate webview_LoginRegister " + Server.Urls.First() + "/api/v1/Applicant/Linkedin?code=" + linkedinId + "&state=x");
        }

        [Fact]
        public void LinkedinNewPersonGoesToTheIdentityPageWithTheName()
        {
            string screen = LinkedinRedirect("deniz-kaya");

            Assert.StartsWith("IdentityVerificationPage", screen);
            Assert.Contains("entry_Name BorderlessEntry \"Deniz\"", screen);
            Assert.Contains("entry_Surname BorderlessEntry \"Kaya\"", screen);
        }

        [Fact]
        public void LinkedinWithTheServerDownStaysOnItsPage()
        {
            Phone.Start();
            Run("tap lbl_Register", "tap grid_CreateProfileWithLinkedin");
            // The URL is read while the server runs, and the same address is then used after the
            // stop.
            string url = Server.Urls.First();
            Server.StopAsync().Wait();
            string screen = Phone.Run("navigate webview_LoginRegister " + url + "/api/v1/Applicant/Linkedin?code=deniz-kaya&state=x");

            // The LinkedIn page stays and no error line is printed.
            Assert.StartsWith("LoginOrRegisterWithLinkedinPage", screen);
            Assert.DoesNotContain(Printed(), line => line.StartsWith("[error]"));
        }

        [Fact]
        public void LinkedinKnownPersonOpensTheTabs()
        {
            Assert.Contains("[tabs]", LinkedinRedirect("ayse-yilmaz"));
        }

        [Theory]
        [InlineData("001234.elma elma@example.com Zeynep Kara", "ContentPage \"Profil\"")]
        [InlineData("009999.can can@example.com Can Ak", "IdentityVerificationPage")]
        public void AppleKnownAccountOpensTheTabsAndUnknownOneTheIdentityPage(string account, string page)
        {
            // Only an iOS start shows the Apple option.
            Phone.Start(iOS: true);

            Assert.Contains("stk_signinapple", Run("tap lbl_Register"));
            Assert.StartsWith(page, Run("apple " + account, "tap stk_signinapple"));
        }

        [Fact]
        public void AppleAccountWithoutAppleIdIsMergedWithThePasswordAndSignsIn()
        {
            Phone.Start(iOS: true);
            // An Apple account whose email exists without an Apple id brings a warning; ok leads
            // to the merge page.
            Assert.Contains("[dialog] Uyarı:", Run("tap lbl_Register", "apple 005555.ayse aday@example.com Ayşe Yılmaz", "tap stk_signinapple"));
            Assert.StartsWith("AccountMergeWithAppleID", Phone.Run("ok"));

            // The right password signs in and stores the Apple id on the existing applicant.
            Assert.Contains("[tabs]", Run("type entry_Password Aday.1234", "tap stack_Continue"));
            Assert.Equal("005555.ayse", Store.ApplicantByEmail("aday@example.com").AppleId);
        }
    }
}
