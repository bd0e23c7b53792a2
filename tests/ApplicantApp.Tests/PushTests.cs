/*
 * Tests check push handling: a new device token reaches the server and the cache only when signed
 * in, and opening a notification reopens the tabs only when it carries openpage.
 */
using System;
using ApplicantApp.Pages.Master;
using Host;
using Xamarin.Forms;
using Xunit;

namespace ApplicantApp.Tests
{
    public class PushTests : PhoneTest
    {
        [Fact]
        public void NewDeviceTokenReplacesTheOldOneOnTheServerAndIsCachedSynced()
        {
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();
            // The second token replaces the first on the server, which records the system as
            // Android because the start is not iOS, and the cache marks it synced.
            Run("push-token T1", "push-token T2");

            var applicant = Store.ApplicantByEmail("aday@example.com");
            Assert.Equal(new[] { "T2" }, applicant.PushTokens);
            Assert.Equal("Android", applicant.PushTokenSystems["T2"]);
            Assert.Single(applicant.PushTokenSystems);
            Assert.Equal("{\"DeviceToken\":\"T2\",\"IsSynced\":true}", Cache("DeviceToken"));
        }

        [Fact]
        public void SignedOutNewDeviceTokenIsNeitherCachedNorSent()
        {
            // No saved token, so the app starts signed out and a new token is neither cached nor
            // sent.
            Phone.Start();
            Phone.Run("push-token T1");

            Assert.Null(Cache("DeviceToken"));
            Assert.Empty(Store.ApplicantByEmail("aday@example.com").PushTokens);
        }

        [Fact]
        public void OpeningNotificationWithOpenpageOpensNewTabsHoldingItsData()
        {
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();
            Phone.Run("tap Mesajlar");

            // Without openpage the current tab stays selected.
            Assert.Contains("*Mesajlar", Phone.Run("push-open page=x"));
            // With openpage the tabs are rebuilt and open on the profile tab.
            Assert.Contains("[tabs] İş İlanları | Başvurularım | Mesajlar | *Profil", Phone.Run("push-open openpage=x"));
            // The main page is a navigation page whose current page is the tab page holding the
            // notification's data.
            var tabs = (MasterTabbedPage)((NavigationPage)Phone.App.MainPage).CurrentPage;
            Assert.Equal("x", tabs.PushNotificationData["openpage"]);
        }
    }
}
