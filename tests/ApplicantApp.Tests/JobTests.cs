/*
 * Checks the jobs tab of the sample applicant: listing and paging adverts, keyword search, the
 * filter page with its work area picker, and the plain and featured advert detail pages. Each test
 * starts with OpenJobs, which saves a token, starts the phone and taps the jobs tab, and then
 * issues further scripted steps. Texts pulls the quoted values of every line with a given control
 * name, in screen order, so lists can be compared as arrays. Printed and Cache expose the links
 * the app opened and the data it cached.
 */
using System;
using System.Linq;
using Host;
using Xunit;

namespace ApplicantApp.Tests
{
    public class JobTests : PhoneTest
    {
        /// <summary>
        /// The jobs tab of the signed-in sample applicant.
        /// </summary>
        string OpenJobs()
        {
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();
            return Phone.Run("tap İş İlanları");
        }

        /// <summary>
        /// The texts of the lines of that name, in order.
        /// </summary>
        static string[] Texts(string screen, string name)
        {
            // Matches the name plus a space, so lbl_WorkArea does not also pick up
            // lbl_WorkAreaGroup lines. It keeps the text from the first quote on, quotes included:
            // lbl_City Label "İstanbul" gives "İstanbul". A matched line with no quote would make
            // IndexOf return -1 and Substring throw.
            return screen.Split(Environment.NewLine).Where(l => l.StartsWith(name + " ")).Select(l => l.Substring(l.IndexOf('"'))).ToArray();
        }

        [Fact]
        public void TheTabListsTheAdvertsAndTheFeaturedOnesAndShowMoreAppendsTheNextPage()
        {
            string screen = OpenJobs();

            Assert.Contains("lbl_SearchResult Label \"9 ilan bulundu\"", screen);
            Assert.Equal(new[] { "\"Yetenek Programı\"", "\"Yönetici Adayı Programı\"" }, Texts(screen, "lbl_PrestigeJobTitle"));
            Assert.Equal(new[] { "\"İstanbul, Ankara\"", "\"İstanbul\"", "\"Ankara, İzmir\"", "\"Bursa, Kocaeli\"", "\"İstanbul\"" }, Texts(screen, "lbl_LocationName"));
            screen = Phone.Run("tap stack_ShowMore");
            // Skip(5) drops the working models of the five rows already shown, so only the rows
            // appended by show more are compared. The button is gone once nothing is left to load.
            Assert.Equal(new[] { "\"Ofisten\"", "\"Uzaktan\"" }, Texts(screen, "lbl_WorkingModel").Skip(5));
            Assert.DoesNotContain("stack_ShowMore", screen);
        }

        [Fact]
        public void AKeywordListsOnlyTheMatchingAdvertsAndAnEmptyOneAllAgain()
        {
            OpenJobs();

            // Typing into the search box filters at once, with no search tap. The last step types
            // an empty keyword, which brings back the five rows of the first page.
            string screen = Phone.Run("type entry_Search analist");
            Assert.Equal(new[] { "\"İstanbul\"", "\"İstanbul, İzmir\"" }, Texts(screen, "lbl_LocationName"));
            Assert.Contains("lbl_SearchResult Label \"4 ilan bulundu\"", screen);
            Assert.Equal(5, Texts(Phone.Run("type entry_Search "), "lbl_LocationName").Length);
        }

        [Fact]
        public void TheFilterShowsItsCountAndOnlyMatchingAdvertsAndClearResetsIt()
        {
            OpenJobs();
            // Ticks two candidate types, picks a city and opens the work area page. Typing a
            // keyword there narrows the work area list to one entry.
            Run("tap stack_Filter", "tap stack_NewGraduate", "tap stack_Professional", "tap frame_City", "pick picker_City İstanbul", "tap frame_WorkArea");
            Assert.Equal(new[] { "\"Yazılım Geliştirme\"" }, Texts(Phone.Run("type entry_Keyword yazılım"), "lbl_WorkArea"));
            // By the time the work area page has loaded, an entry under JobWorkAreas exists in the
            // cache.
            Assert.NotNull(Cache("JobWorkAreas"));
            Assert.Contains("lbl_SelectedWorkArea Label \"Yazılım Geliştirme\"", Run("tap lbl_WorkArea", "tap stack_Save"));
            string screen = Phone.Run("tap stack_ApplyFilter");

            Assert.Contains("lbl_FilterCount Label \"3\"", screen);
            Assert.Equal(new[] { "\"Yarı Zamanlı\"" }, Texts(screen, "lbl_WorkType"));
            Assert.Equal(new[] { "\"Yetenek Programı\"" }, Texts(screen, "lbl_PrestigeJobTitle"));
            // Clear puts every control back to its default: the student icon off, all cities and
            // all work areas.
            screen = Run("tap stack_Filter", "tap lbl_Clear");
            Assert.Contains("img_Student SvgCachedImage \"student_off.svg\"", screen);
            Assert.Contains("lbl_CityText Label \"Tüm Şehirler\"", screen);
            Assert.Contains("lbl_SelectedWorkArea Label \"Tüm İş Alanları\"", screen);
        }

        [Fact]
        public void AGroupTickedBeforeAKeywordSearchStaysTicked()
        {
            OpenJobs();
            // The group is ticked before the keyword narrows the list. After the keyword is
            // emptied and the selection saved, the label must still name the areas ticked with
            // that group.
            Run("tap stack_Filter", "tap frame_WorkArea", "tap lbl_WorkAreaGroup#2", "type entry_Keyword risk");

            Assert.Contains("lbl_SelectedWorkArea Label \"Muhasebe, Risk Yönetimi\"", Run("type entry_Keyword ", "tap stack_Save"));
        }

        [Fact]
        public void NoWorkAreaTickedMeansAllWorkAreas()
        {
            OpenJobs();
            // Work area #1 is ticked and then unticked, leaving none, which the label reports as
            // all work areas. The filter then counts one item and shows the five unit names of the
            // first page.
            Run("tap stack_Filter", "tap stack_Student", "tap stack_NewGraduate", "tap frame_WorkArea", "tap lbl_WorkArea#1");
            Assert.Contains("lbl_SelectedWorkArea Label \"Tüm İş Alanları\"", Run("tap lbl_WorkArea#1", "tap stack_Save"));
            string screen = Phone.Run("tap stack_ApplyFilter");

            Assert.Contains("lbl_FilterCount Label \"1\"", screen);
            Assert.Equal(new[] { "\"Bilişim\"", "\"Bilişim\"", "\"Perakende\"", "\"Finans\"", "\"Perakende\"" }, Texts(screen, "lbl_UnitName"));
        }

        [Fact]
        public void AnAdvertShowsItsFieldsSharesItsLinkOpensItsManifestoAndPinsItsCities()
        {
            OpenJobs();
            string screen = Phone.Run("tap lbl_PositionName#1");

            Assert.StartsWith("JobDetailPage", screen);
            foreach (var line in new[] { "lbl_JobAdTitle Label \"Yazılım Geliştirme Uzmanı\"", "lbl_VirtualGroup Label \"Dijital Teknolojiler\"",
                "lbl_WorkType Label \"Tam Zamanlı\"", "lbl_Cities Label \"İstanbul, Ankara\"", "lbl_BulletValue Label \"En az üç yıl yazılım geliştirme deneyimi\"",
                "lbl_Qualification Label \"SQL\"", "lbl_ResponsibleName Label \"Elif Demir\"", "[map] İstanbul | Ankara" })
                Assert.Contains(line, screen);
            // Reads the map straight from the top page's visible views; Single requires exactly
            // one map. The first pin's coordinates are compared as a tuple.
            var pin = Screen.Visible(Screen.TopPage()).OfType<Xamarin.Forms.Maps.Map>().Single().Pins[0].Position;
            Assert.Equal((41.0082, 28.9784), (pin.Latitude, pin.Longitude));
            // Sharing and the manifesto link do not change page. They show up in Printed as a
            // [share] line with the advert link and an [open] line.
            Run("tap icon_Share", "tap lbl_JobAdManifestoDescription");
            Assert.Contains("[share] https://careers.example/JobSearchDetail/Index?id=b2000000-0000-0000-0000-000000000001&jobadid=b1000000-0000-0000-0000-000000000001&prime=false", Printed());
            Assert.Contains("[open] https://careers.example/manifesto", Printed());
        }

        [Fact]
        public void AFeaturedAdvertShowsItsTimelineOpensItsBlogsAndItsManifestoPage()
        {
            OpenJobs();
            string screen = Phone.Run("tap lbl_PrestigeJobTitle#1");

            Assert.StartsWith("PrestigeJobDetailPage", screen);
            Assert.Contains("lbl_ApplicationDeadline Label \"Son başvuru tarihi: 30.06.2030\"", screen);
            // Each journey step has its own control name, lbl_JourneyTitle1 to lbl_JourneyTitle4,
            // so each is read separately and the results are joined in step order.
            Assert.Equal(new[] { "\"Başvuru\"", "\"Sınav\"", "\"Mülakat\"", "\"Eğitim\"" }, Enumerable.Range(1, 4).SelectMany(i => Texts(screen, "lbl_JourneyTitle" + i)));
            Run("tap lbl_BlogTitle#1", "tap lbl_BlogTitle#2");
            Assert.Contains("[open] https://careers.example/Blog/programdan-bir-gun", Printed());
            Assert.Contains("[open] https://careers.example/Blog/sinava-hazirlik", Printed());
            screen = Phone.Run("tap lbl_JobAdManifestoDescription");
            Assert.StartsWith("PrestigeJobTheme3DetailPage", screen);
            Assert.Contains("lbl_pageTitle Label \"Program Manifestosu\"", screen);
        }

        [Fact]
        public void BackFromADetailPageReturnsToTheTabWhoseTapsWorkAgain()
        {
            OpenJobs();
            // After back from a detail page the tab's row taps must still work, so a different row
            // is tapped next.
            Run("tap lbl_PositionName#1", "tap stack_TopBack");
            Assert.StartsWith("JobDetailPage", Run("tap lbl_PositionName#3"));
            Assert.StartsWith("PrestigeJobDetailPage", Run("back", "tap lbl_PrestigeJobTitle#2"));
            // The starred name in the tabs line is the selected tab, here the jobs tab that the
            // detail page was opened from.
            Assert.Contains("[tabs] *İş İlanları", Run("tap stack_TopBack"));
            Assert.StartsWith("JobSearchPage", Phone.Run("tap stack_Filter"));
        }

        [Fact]
        public void AnAdvertAppliedToHasNoApplyButton()
        {
            OpenJobs();
            // The second regular advert is one the applicant has already applied to.
            string screen = Phone.Run("tap lbl_PositionName#2");

            Assert.Contains("lbl_JobAdTitle Label \"Veri Analisti\"", screen);
            Assert.DoesNotContain("stack_Apply", screen);
        }
    }
}
