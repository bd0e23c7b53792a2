/*
 * Tests check the settings page: notification switches that mirror and update the server, password
 * change, account closing and sign-out. Each test starts signed in and opens the settings through
 * OpenSettings; SignIn then signs in from the login page with the sample account.
 */
using System;
using Host;
using Xunit;

namespace ApplicantApp.Tests
{
    public class SettingsTests : PhoneTest
    {
        /// <summary>
        /// Starts signed in (the tabs open on the profile tab) and opens the settings.
        /// </summary>
        string OpenSettings()
        {
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();
            return Phone.Run("tap settingPage");
        }

        static string SignIn(string password)
        {
            // Used after the welcome page's login link is tapped, so the email and password
            // entries are on screen.
            return Run("type entry_Email aday@example.com", "type entry_Password " + password, "tap stack_Login");
        }

        [Fact]
        public void SettingsShowTheServersNotificationState()
        {
            string screen = OpenSettings();

            // The settings page must be on top; the switches start from the server's setting,
            // mobile on and email off.
            Assert.StartsWith("SettingPage", screen);
            Assert.Contains("frame_SendMobileNotification Frame at end", screen);
            Assert.Contains("frame_SendEmailNotification Frame at start", screen);
        }

        [Fact]
        public void EachNotificationSwitchTurnsAndTheServerHoldsIt()
        {
            OpenSettings();
            string screen = Run("tap stack_SendMobileNotification", "tap stack_SendEmailNotification");

            // Both switches flip, and the Store's notification setting holds the new values.
            Assert.Contains("frame_SendMobileNotification Frame at start", screen);
            Assert.Contains("frame_SendEmailNotification Frame at end", screen);
            var setting = Store.NotificationSettingOf(Store.ApplicantByEmail("aday@example.com"));
            Assert.False(setting.SendMobileNotification);
            Assert.True(setting.SendEmailNotification);
        }

        [Fact]
        public void ASwitchTheServerDoesNotTakeTurnsBack()
        {
            OpenSettings();
            // The server stops after the settings have loaded, so only the switch's own save
            // fails.
            Server.StopAsync().Wait();

            // The failed save turns the switch back, and it stays on.
            Assert.Contains("frame_SendMobileNotification Frame at end", Phone.Run("tap stack_SendMobileNotification"));
        }

        [Fact]
        public void PasswordChangeShowsTheWelcomePageAndOnlyTheNewPasswordSignsIn()
        {
            OpenSettings();
            Phone.Run("tap stack_changePassword");
            string screen = Run("type entry_OldPassword Aday.1234", "type entry_NewPassword Yeni.5678", "type entry_ConfirmPassword Yeni.5678", "tap stack_Save");

            // Success signs out to the welcome page with the notice; ok closes it before the login
            // link.
            Assert.StartsWith("MainPage", screen);
            Assert.Contains("[dialog] Bilgi: Şifren başarıyla değiştirildi.", screen);
            Run("ok", "tap lbl_Login");
            // The old password is refused; ok closes the warning and the new one signs in.
            Assert.Contains("[dialog] Uyarı: E-posta adresi veya şifre hatalı.", SignIn("Aday.1234"));
            Phone.Run("ok");
            Assert.Contains("[tabs]", SignIn("Yeni.5678"));
        }

        [Fact]
        public void WrongOldPasswordShowsTheMessageAndThePageStays()
        {
            OpenSettings();
            Phone.Run("tap stack_changePassword");
            string screen = Run("type entry_OldPassword Yanlis.1", "type entry_NewPassword Yeni.5678", "type entry_ConfirmPassword Yeni.5678", "tap stack_Save");

            // A wrong current password keeps the page open and leaves the Store's password
            // unchanged.
            Assert.StartsWith("PasswordChangePage", screen);
            Assert.Contains("[dialog] Uyarı: Mevcut şifreni yanlış girdin.", screen);
            Assert.Equal("Aday.1234", Store.ApplicantByEmail("aday@example.com").Password);
        }

        [Fact]
        public void ClosedAccountShowsTheWelcomePageAndCanNoLongerSignIn()
        {
            OpenSettings();
            Phone.Run("tap stack_closeAccount");
            string screen = Run("type entry_Password Aday.1234", "tap stack_CloseAccount");

            // After closing, ok leads to the welcome page, and signing in with the same password
            // is refused.
            Assert.Contains("[dialog] Uyarı: Hesabın kapatıldı.", screen);
            Assert.StartsWith("MainPage", Phone.Run("ok"));
            Phone.Run("tap lbl_Login");
            Assert.Contains("[dialog] Uyarı: E-posta adresi veya şifre hatalı.", SignIn("Aday.1234"));
        }

        [Fact]
        public void AccountCloseWithWrongPasswordIsRefused()
        {
            OpenSettings();
            Phone.Run("tap stack_closeAccount");
            string screen = Run("type entry_Password Yanlis.1", "tap stack_CloseAccount");

            Assert.Contains("[dialog] Uyarı: Şifreni yanlış girdin.", screen);
            // A wrong password keeps the close page after the dialog, and the applicant is still
            // in the Store.
            Assert.StartsWith("AccountClosePage", Phone.Run("ok"));
            Assert.NotNull(Store.ApplicantByEmail("aday@example.com"));
        }

        [Fact]
        public void SignOutShowsTheWelcomePageAndTheNextStartToo()
        {
            OpenSettings();

            // Sign-out shows the welcome page, and the next start does too, so no usable token is
            // left in the cache.
            Assert.StartsWith("MainPage", Phone.Run("tap frame_SignOut"));
            App.accessToken = null; // a new start reads the token from the cache
            Phone.Start();
            Assert.StartsWith("MainPage", Phone.Screen());
        }
    }
}
