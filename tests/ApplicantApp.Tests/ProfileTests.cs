/*
 * Tests drive the phone app with text commands against the replacement server and check two
 * things: the screen text and the server's in-memory Store. Each test signs in through a cached
 * token, and Open lands it on the profile tab before it taps, types and picks. Tests that change
 * the sample profile do so before Open, so the app loads the changed data. The Store is read again
 * right after each command, so fields saved without a save button are checked at once. Picker
 * results arrive late, so Await polls for them.
 */
using System;
using System.IO;
using System.Linq;
using ApplicantApi;
using ApplicantApp.Pages.Master;
using Host;
using Xamarin.Forms;
using Xunit;

namespace ApplicantApp.Tests
{
    /// <summary>
    /// The profile tab and the profile wizard's steps, general info and preview.
    /// </summary>
    public class ProfileTests : PhoneTest, IDisposable
    {
        /// <summary>
        /// Evaluated on each access, so it always reads the Store's current record rather than a
        /// copy taken at construction.
        /// </summary>
        Applicant Sample => Store.ApplicantByEmail("aday@example.com");

        /// <summary>
        /// The profile object the tests both edit before Open and read back after commands to see
        /// what the app sent.
        /// </summary>
        ApplicantProfile Profile => Store.ProfileOf(Sample);

        /// <summary>
        /// The photo the app keeps for the session goes with the test.
        /// </summary>
        public new void Dispose()
        {
            // ProfileTests lists IDisposable again, so the interface maps to this hiding method;
            // xUnit's disposal runs it and it hands on to the base cleanup.
            App.ApplicantImageBase64 = null;
            base.Dispose();
        }

        /// <summary>
        /// Signed in as the sample applicant, on the profile tab; then the commands.
        /// </summary>
        string Open(params string[] commands)
        {
            // Seven hours lies beyond the six-hour margin StartTests checks, so the start opens
            // the tabs instead of the welcome page.
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();
            // Run returns the screen after the last command, so with no extra commands Open
            // returns the profile tab itself.
            return Run(new[] { "tap Profil" }.Concat(commands).ToArray());
        }

        /// <summary>
        /// A file of that name and content for the `file` command.
        /// </summary>
        static string TempFile(string name, byte[] content)
        {
            // A fresh folder per file keeps the given name, which the app checks and shows, such
            // as cv.pdf, while calls with the same name do not collide.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, content);
            return path;
        }

        /// <summary>
        /// The screen (or what the command prints) once it shows the text: the pickers' results come
        /// after a delay, which the phone may take for idle time.
        /// </summary>
        static string Await(string text, string command = "show")
        {
            string screen = Phone.Run(command);
            // At most 50 polls 100 ms apart, about five seconds; if the text never shows, the last
            // screen is returned and the caller's assertion fails on it.
            for (int i = 0; i < 50 && !screen.Contains(text); i++)
            {
                System.Threading.Thread.Sleep(100);
                screen = Phone.Run(command);
            }
            return screen;
        }

        [Fact]
        public void ProfileTabShowsTheNamePhotoLastUpdateProgressAndMissingSections()
        {
            // Set before Open so the tab shows this photo; with no district the general-info
            // section counts as missing and is listed in flex_DeficiencyInfo.
            Profile.Photo = "iVBORw0KGgo=";
            Profile.DistrictId = null;
            Open();

            string tab = Run("show Profil");
            Assert.Contains("Label \"Ayşe Yılmaz\"", tab);
            Assert.Contains("cimg_ProfileImage CachedImage \"data:image/svg+xml;base64,iVBORw0KGgo=\"", tab);
            Assert.Contains("lbl_LastUpdate Label \"Son güncelleme: 01.03.2024\"", tab);
            Assert.Contains("Label \"Genel Bilgiler\"", Run("show flex_DeficiencyInfo"));
            var view = Screen.Visible(Screen.TopPage()).OfType<ProfileTabView>().Single();
            // The red column's width is private, so it is read by reflection and must equal the
            // completion ratio the Store computes for the same profile.
            var red = (ColumnDefinition)typeof(ProfileTabView).GetField("colum_Red", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view);
            Assert.Equal(Store.CompletedRatioOf(Sample), red.Width.Value);
        }

        [Fact]
        public void PublishSwitchTurnsAndTheServerFollows()
        {
            // At end means the switch is on; each tap flips it and the Store's CVIsActive follows
            // right away.
            Assert.Contains("frame_Publish Frame at end", Open());

            Assert.Contains("frame_Publish Frame at start", Run("tap stack_Publish"));
            Assert.False(Profile.CVIsActive);
            Assert.Contains("frame_Publish Frame at end", Run("tap stack_Publish"));
            Assert.True(Profile.CVIsActive);
        }

        [Fact]
        public void WizardOpensAtTheStepMovesBetweenStepsShowsTicksAndCloses()
        {
            // Continue moves one step on, frame_Competence jumps straight to a step, and a
            // finished step shows the tick image instead of its step label.
            Assert.Contains("İş deneyimlerinden", Open("tap lbl_OpenProfileUpdate"));
            Assert.Contains("Eğitim bilgilerini", Run("tap stack_Continue"));
            Assert.Contains("Yetkinliklerinden", Run("tap frame_Competence"));
            string general = Run("tap stack_Continue");
            Assert.Contains("entry_MobilePhone", general);
            Assert.Contains("img_GeneralInfoOK SvgCachedImage \"ic_okey.svg\"", general);
            Assert.DoesNotContain("lbl_GeneralInfoStep", general);
            Assert.Contains("Yetkinliklerinden", Run("tap stack_Back"));
            // The top back closes the wizard to the tab, while stack_OpenGeneralInfos opens it
            // directly on the general info step.
            Assert.Contains("lbl_OpenProfileUpdate", Run("tap stack_TopBack"));
            Assert.Contains("entry_MobilePhone", Run("tap stack_OpenGeneralInfos"));
        }

        [Fact]
        public void GeneralInfoIsSavedAndReadBack()
        {
            // There is no save tap: the district picker is filled once a city is picked, and each
            // pick or entry reaches the Store on its own.
            Open("tap stack_OpenGeneralInfos", "pick picker_City Ankara", "pick picker_District Çankaya", "type entry_MobilePhone 5551112233");

            Assert.Equal("Çankaya", Store.Lookup("Districts", Profile.DistrictId).Name);
            Assert.Equal("5551112233", Profile.MobilePhone);
            // Leaving the step and coming back must show the same values, with +90 as the country
            // code.
            string screen = Run("tap frame_Competence", "tap frame_GeneralInfo");
            Assert.Contains("picker_CountryCode CustomPicker \"+90\"", screen);
            Assert.Contains("entry_MobilePhone BorderlessEntry \"5551112233\"", screen);
            Assert.Contains("picker_City CustomPicker \"Ankara\"", screen);
            Assert.Contains("picker_District CustomPicker \"Çankaya\"", screen);
        }

        [Fact]
        public void AMissingMobileNumberShowsRequiredOnContinue()
        {
            // With no number on the server, Continue shows the required error and the step stays
            // open.
            Profile.MobilePhone = null;
            string screen = Open("tap stack_OpenGeneralInfos", "tap stack_Continue");

            Assert.Contains("lbl_MobilePhoneError Label \"Bu alanı doldurmalısın.\"", screen);
            Assert.Contains("entry_MobilePhone", screen);
        }

        [Fact]
        public void ProfilePhotoOfAnImageIsUploadedAndShownOnTheTab()
        {
            // The text file is refused with a dialog and the photo stays empty; ok closes the
            // dialog before the image file is chosen.
            string text = TempFile("notes.txt", new byte[] { 1 }), png = TempFile("photo.png", Convert.FromBase64String("iVBORw0KGgo="));
            Open("tap stack_OpenGeneralInfos", "file " + text, "tap stack_UploadProfileImage");
            Assert.Contains("[dialog] Hata: Dosya tipi uygun değil.", Await("[dialog]"));
            Assert.Null(Profile.Photo);

            Assert.Contains("stack_ProfilePhoto", Run("ok", "file " + png, "tap stack_UploadProfileImage"));
            // The Store keeps the base64 of the chosen file's bytes, the same string the file was
            // made from.
            Assert.Equal("iVBORw0KGgo=", Profile.Photo);
            Assert.Contains("cimg_ProfileImage CachedImage \"data:image/", Run("tap stack_TopBack"));
        }

        [Fact]
        public void CVOfAPdfIsUploadedAndShown()
        {
            // The .txt file brings the pdf-only notice; the four-byte .pdf file is uploaded,
            // listed by its name and stored as base64.
            string text = TempFile("cv.txt", new byte[] { 1 }), pdf = TempFile("cv.pdf", new byte[] { 37, 80, 68, 70 });
            Open("tap stack_OpenGeneralInfos", "file " + text, "tap stack_UploadCVDocument");
            Assert.Contains("[dialog] Bilgi: CV Dökümanı pdf uzantılı olmalı.", Await("[dialog]"));

            Run("ok", "file " + pdf, "tap stack_UploadCVDocument");
            Assert.Contains("stack_Document/1 Label \"cv.pdf\"", Await("cv.pdf", "show stack_Document"));
            Assert.Equal("JVBERg==", Profile.Documents.Single().Base64);
        }

        [Fact]
        public void MilitaryStatusDelayedIsSavedAndShownAfterTheRequiredError()
        {
            Profile.Gender = 50178; // male
            Open("tap stack_OpenGeneralInfos", "tap frame_UpdateMilitaryStatus");

            // Update with no status shows the status error; a delayed status with only a year
            // shows the date error; adding the month saves.
            Assert.Contains("lbl_MilitaryStatusError Label \"Bu alanı doldurmalısın.\"", Run("tap stack_Update"));
            string year = (DateTime.Now.Year + 1).ToString();
            Assert.Contains("lbl_DelayedError Label \"Bu alanı doldurmalısın.\"", Run("pick picker_MilitaryStatus Tecilli", "pick picker_Year " + year, "tap stack_Update"));
            Run("pick picker_Month Mayıs", "tap stack_Update");
            Assert.Equal(50269, Profile.MilitaryStatus); // delayed
            // The month is shown as two digits before the year, so Mayıs and next year give 05/
            // and that year.
            Assert.Contains("Label \"Tecilli (05/" + year + ")\"", Run("show stack_MilitaryStatusInner"));
        }

        [Fact]
        public void DisabilityReasonsAndPercentAreSavedAsTagsAndATagsRemovalIsSaved()
        {
            // One reason is chosen from the lookup search page and another is typed freely, so the
            // tags hold one listed and one typed reason.
            Open("tap stack_OpenGeneralInfos", "tap frame_AddDisabled", "tap LookupSearchPage/6", "type LookupSearchPage/4 Kronik Yorgunluk");
            Run("tap LookupSearchPage/9", "tap stack_Add", "type control_HandicappedPercent 40");

            string tags = Run("show flex_SelectedDisabledItems");
            Assert.Contains("flex_SelectedDisabledItems/1 Label \"Görme\"", tags);
            Assert.Contains("flex_SelectedDisabledItems/3 Label \"Kronik Yorgunluk\"", tags);
            // The percent entry reaches the Store without a save tap.
            Assert.Equal(40, Profile.HandicappedPercent);
            // Tapping this tag removes the listed reason on the server, leaving the typed one
            // untouched.
            Run("tap flex_SelectedDisabledItems/2");
            Assert.Empty(Profile.HandicappedReasons);
            Assert.Equal(new[] { "Kronik Yorgunluk" }, Profile.HandicappedOtherReasons);
        }

        [Fact]
        public void PreviewShowsTheProfileAndItsLinksJumpBack()
        {
            // Changed before Open so the preview reads these values.
            Profile.HandicappedOtherReasons.Add("Kronik Yorgunluk");
            Profile.MilitaryStatus = 50268; // exempted
            string preview = Open("tap lbl_OpenProfileUpdate", "tap frame_PreviewProfile");

            // The preview upper-cases the name, puts the country code before the phone and shows
            // district before city.
            Assert.Contains("lbl_FullName Label \"AYŞE YILMAZ\"", preview);
            Assert.Contains("lbl_CellPhone Label \"+90 5321234567\"", preview);
            Assert.Contains("lbl_Address Label \"Kadıköy / İstanbul\"", preview);
            Assert.Contains("lbl_MilitaryStatus Label \"Muaf\"", preview);
            Assert.Contains("lbl_HandicappedReasons Label \"Kronik Yorgunluk\"", preview);
            // Each preview section's image jumps back to its wizard step.
            Assert.Contains("entry_MobilePhone", Run("tap img_GeneralInfos"));
        }
    }
}
