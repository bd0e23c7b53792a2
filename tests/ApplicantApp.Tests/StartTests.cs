/*
 * Tests check what a start shows: the welcome page with no token or one within six hours of
 * expiry, the tabs for a longer-lived token, and the expiry alert for an expired session, at start
 * or on resume. Others compare the server's MOBILEVERSION with the app's version and open the
 * discover page. Each test sets Store or cache data before Phone.Start.
 */
using System;
using System.Linq;
using Host;
using Xunit;

namespace ApplicantApp.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void WithoutTokenTheWelcomePageShows()
        {
            Phone.Start();
            string screen = Phone.Screen();

            Assert.StartsWith("MainPage", screen);
            Assert.Contains("lbl_Login Label \"Giriş Yap\"", screen);
            Assert.Contains("lbl_Register Label \"Kayıt Ol\"", screen);
            Assert.Contains("lblDiscover Label \"Bizi Keşfet\"", screen);
        }

        [Fact]
        public void TokenValidForMoreThanSixHoursOpensTheTabs()
        {
            // Seven hours is over the six-hour margin, so the tabs open on the profile tab.
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();

            Assert.Contains("[tabs] İş İlanları | Başvurularım | Mesajlar | *Profil", Phone.Screen());
        }

        [Fact]
        public void TokenExpiringWithinSixHoursShowsTheWelcomePageWithoutAlert()
        {
            // Five hours is within the margin, so the welcome page shows and no alert is raised.
            SaveToken(TimeSpan.FromHours(5));
            Phone.Start();

            Assert.StartsWith("MainPage", Phone.Screen());
            Assert.DoesNotContain("[dialog]", Phone.Screen());
        }

        [Theory]
        [InlineData("1.0", "false")]
        [InlineData("0.9", "true")]
        public void VersionCheckMarksPilotBuild(string serverVersion, string isPilot)
        {
            Store.ConfigurationVariables["MOBILEVERSION"] = serverVersion;
            Phone.Start();

            Assert.Equal(isPilot, Cache("IsPilotUrl"));
        }

        [Fact]
        public void HigherServerVersionAsksForUpdate()
        {
            // A server version above the app's asks for an update, and the pilot flag is not
            // cached.
            Store.ConfigurationVariables["MOBILEVERSION"] = "1.1";
            Phone.Start();

            Assert.Contains("[dialog] : Lütfen güncel sürümü indirin", Phone.Screen());
            Assert.Null(Cache("IsPilotUrl"));
        }

        [Fact]
        public void ExpiredSessionAlertsOnStartAndOkShowsTheWelcomePage()
        {
            // Already expired one minute ago, so the start alerts instead of opening the tabs.
            SaveToken(TimeSpan.FromMinutes(-1));
            Phone.Start();
            Assert.Contains("Oturum süren doldu, tekrar giriş yapman gerekiyor", Phone.Screen());

            // Ok removes the token from the cache and from memory and shows the welcome page.
            string screen = Phone.Run("ok");

            Assert.StartsWith("MainPage", screen);
            Assert.Null(Cache("AccessToken"));
            Assert.Null(App.AccessToken);
        }

        [Fact]
        public void SessionExpiredInTheBackgroundAlertsOnResume()
        {
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();
            // The token expires in memory while the app runs, so only the resume check can catch
            // it.
            App.AccessToken.ExpireDate = DateTime.Now.AddMinutes(-1);

            Assert.Contains("Oturum süren doldu, tekrar giriş yapman gerekiyor", Phone.Run("resume"));
            Assert.StartsWith("MainPage", Phone.Run("ok"));
        }

        [Fact]
        public void DiscoverShowsTheBlogPostAndItsLinks()
        {
            Phone.Start();
            string screen = Phone.Run("tap lblDiscover");

            Assert.StartsWith("DiscoverPage \"Bizi Keşfet\"", screen);
            Assert.Contains("lbl_blog_title Label \"" + Store.PrimaryBlogPost.Title + "\"", screen);
            Assert.Contains("lbl_blog_text Label \"" + Store.PrimaryBlogPost.Text + "\"", screen);

            // Each link prints an [open] line with its address instead of opening a browser.
            Phone.Run("tap GotoCareerPortal");
            Phone.Run("tap GotoBlog");
            Assert.Contains("[open] " + Store.ConfigurationVariables["WEBURL"], Printed());
            Assert.Contains("[open] " + Store.PrimaryBlogPost.Url, Printed());

            // Back returns to the welcome page, and the discover page opens again from there.
            Assert.StartsWith("MainPage", Phone.Run("back"));
            Assert.StartsWith("DiscoverPage", Phone.Run("tap lblDiscover"));
        }
    }
}
