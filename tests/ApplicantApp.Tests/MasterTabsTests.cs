/*
 * Checks the four bottom tabs after saving a token and starting the phone: each tap opens a page
 * showing a control particular to that tab, and the tabs line stars Mesajlar once it is tapped.
 */
using System;
using Host;
using Xunit;

namespace ApplicantApp.Tests
{
    public class MasterTabsTests : PhoneTest
    {
        [Fact]
        public void EachTabOpensWhenTapped()
        {
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();

            Assert.Contains("entry_Search", Phone.Run("tap İş İlanları"));
            Assert.Contains("lbl_ShowPassedApplications", Phone.Run("tap Başvurularım"));
            Assert.Contains("[tabs] İş İlanları | Başvurularım | *Mesajlar | Profil", Phone.Run("tap Mesajlar"));
            Assert.Contains("lbl_OpenProfileUpdate", Phone.Run("tap Profil"));
        }
    }
}
