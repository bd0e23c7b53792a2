/*
 * Drives the phone app through the applications tab as the sample applicant and checks both the
 * screen text and the server-side Store. Each test reaches the tab through OpenTab, and often one
 * application's page through Open. It then sends tap, type and show commands and asserts on the
 * returned screen, whose lines read as a control name, its type and its quoted text. Expected
 * blocks are joined with NL, so they also pin the order of those controls. Changes the app sends
 * to the server are checked on Store records found through the Application helper.
 */
using System;
using System.Linq;
using ApplicantApi;
using Host;
using Xunit;

namespace ApplicantApp.Tests
{
    public class ApplicationTests : PhoneTest
    {
        /// <summary>
        /// The separator between screen lines; expected blocks are joined with it so that they
        /// match consecutive lines.
        /// </summary>
        static readonly string NL = Environment.NewLine;

        /// <summary>
        /// Finds the store's application whose ID ends in the digit n: for example, n=3 gives
        /// a1000000-0000-0000-0000-000000000003. Only 0 to 9 make a valid GUID, and Single throws
        /// unless exactly one application matches.
        /// </summary>
        JobApplication Application(int n) => Store.Applications.Single(a => a.Id == Guid.Parse("a1000000-0000-0000-0000-00000000000" + n));

        /// <summary>
        /// The applications tab of the signed-in sample applicant.
        /// </summary>
        string OpenTab()
        {
            // The token is saved before Phone.Start so that it is already in place when the app
            // starts.
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();
            return Phone.Run("tap Başvurularım");
        }

        /// <summary>
        /// The page of the active application to the job.
        /// </summary>
        string Open(string jobName)
        {
            // Keeps only the job-name rows, in screen order, so a row's position among them is the
            // job's position in the list.
            var rows = OpenTab().Split(NL).Where(l => l.StartsWith("lbl_JobName ")).ToList();
            // IndexOf counts from 0 and the #n selector counts from 1, so the second job row is
            // tapped as lbl_JobName#2; a job missing from the list gives #0.
            return Phone.Run("tap lbl_JobName#" + (rows.IndexOf("lbl_JobName Label \"" + jobName + "\"") + 1));
        }

        [Fact]
        public void TheTabListsTheActiveApplicationsWithTheirStageAndThePastOnesOnAsking()
        {
            string screen = OpenTab();

            // Each job row must be followed directly by its stage text, which is why the two lines
            // are joined with NL.
            Assert.Contains("lbl_JobName Label \"Yazılım Geliştirme Uzmanı\"" + NL + "lbl_ProcessText Label \"Görüşmeler aşamasında\"", screen);
            Assert.Contains("lbl_JobName Label \"Yetenek Programı\"" + NL + "lbl_ProcessText Label \"Senden bir adım bekleniyor\"", screen);
            // Past applications stay hidden until they are asked for.
            Assert.DoesNotContain("Dijital Pazarlama Uzmanı", screen);
            // EndsWith requires the past-applications block to be the last thing on the screen
            // after the tap.
            Assert.EndsWith("stack_PassedAppliedJobs StackLayout" + NL + "lbl_JobName Label \"Dijital Pazarlama Uzmanı\"" + NL
                + "lbl_ProcessText Label \"Süreç sonlandı\"" + NL + "lbl_LastUpdatedText Label \"Son güncelleme: 25.01.2024\"", Phone.Run("tap lbl_ShowPassedApplications"));
        }

        [Fact]
        public void AnApplicationShowsItsJobTheCurrentStagesMessageAndBodyAndItsAdvert()
        {
            string screen = Open("Yazılım Geliştirme Uzmanı");

            // The sub-definition line must sit directly above the detail link that this test taps
            // at the end.
            Assert.Contains("lbl_JobName Label \"Yazılım Geliştirme Uzmanı\"" + NL + "lbl_JobSubDefinition Label \"Teknoloji Grubu: \"" + NL + "lbl_OpenJobDetail", screen);
            Assert.Contains(string.Join(NL, "lbl_HorizontalTitle Label \"Görüşmeye davet edildin\"", "lbl_BigDescription Label \"Seni tanımak için sabırsızlanıyoruz!\"",
                "lbl_SmallDescription Label \"Görüşmelerinin ayrıntıları aşağıda. Toplu görüşme için sana uygun zamanı seçmeyi unutma.\"", "stack_Body"), screen);
            Assert.Contains("lbl_InterviewDate Label \"12.03.2024 14:00\"", screen);
            // A screen's text begins with its page's name, so StartsWith checks which page the tap
            // opened.
            Assert.StartsWith("JobDetailPage", Phone.Run("tap lbl_OpenJobDetail"));
        }

        [Fact]
        public void TheTimelineSwitchShowsTheStageHistoryAndBack()
        {
            Open("Yazılım Geliştirme Uzmanı");

            // The switch swaps the current stage's view for the stage history; a second tap swaps
            // it back.
            string screen = Phone.Run("tap cimg_TimelineSwitch");

            // Stages, their steps and each step's date are expected in exactly this order.
            Assert.Contains(string.Join(NL, "lbl_StageName Label \"Başvuru\"", "lbl_ProcessDescription Label \"Başvurunu yaptın\"", "lbl_ProcessDate Label \"26.02.2024\"",
                "lbl_ProcessDescription Label \"Başvurun ön değerlendirmeden geçti\"", "lbl_ProcessDate Label \"01.03.2024\"",
                "lbl_StageName Label \"Görüşmeler\"", "lbl_ProcessDescription Label \"Görüşmeye davet edildin\"", "lbl_ProcessDate Label \"05.03.2024\"",
                "lbl_StageName Label \"Teklif\""), screen);
            Assert.DoesNotContain("lbl_HorizontalTitle", screen);
            screen = Phone.Run("tap cimg_TimelineSwitch");
            Assert.Contains("lbl_HorizontalTitle Label \"Görüşmeye davet edildin\"", screen);
            Assert.DoesNotContain("lbl_StageName", screen);
        }

        [Fact]
        public void AnEarlierStagesTabShowsItsMessageAndBodyButALaterOneDoesNotOpen()
        {
            Open("Yazılım Geliştirme Uzmanı");

            // stack_Application is the tab of a stage before the current one, and it opens with
            // that stage's own message and body.
            string screen = Phone.Run("tap stack_Application");

            Assert.Contains("lbl_HorizontalTitle Label \"Başvurun olumlu değerlendirildi\"" + NL + "stack_Body StackLayout" + NL + "stack_Experiences", screen);
            // The interview date belongs only to the current stage.
            Assert.DoesNotContain("lbl_InterviewDate", screen);
            // A later stage's tab does not open: the screen after tapping it equals the screen
            // before.
            Assert.Equal(screen, Phone.Run("tap stack_Offer"));
            // show lists a container's children numbered from 1; here it reaches the education
            // shown in the earlier stage's body.
            Assert.Contains("stack_Educations/1 Label \"Orta Doğu Teknik Üniversitesi\"", Phone.Run("show stack_Educations"));
        }

        [Fact]
        public void MovingOnToTheNextStageIsHeldByTheServerAndShown()
        {
            Assert.Contains("lbl_HorizontalTitle Label \"Başvurunu tamamla\"", Open("Yetenek Programı"));

            // This application waits on the applicant, so its page offers the move-next frame.
            string screen = Phone.Run("tap frame_MoveNextStep");

            Assert.Contains("lbl_HorizontalTitle Label \"Başvurun değerlendiriliyor\"", screen);
            // Once the application has moved on, the move-next frame is gone.
            Assert.DoesNotContain("frame_MoveNextStep", screen);
            // The store's record no longer waits on the applicant, which shows the step reached
            // the server.
            Assert.False(Application(3).UserNeedAction);
            // Going back, the list shows this job's new stage text.
            Assert.Contains("lbl_ProcessText Label \"Başvuru aşamasında\"", Phone.Run("tap stack_TopBack"));
        }

        [Fact]
        public void AWithdrawnApplicationIsNoLongerListedAsActive()
        {
            Open("Yetenek Programı");

            // Run sends its commands in order; the settings menu has to be open before its
            // withdraw entry can be tapped.
            string screen = Run("tap cimg_ApplicationSettings", "tap stack_WithdrawApplication");

            // The star marks the selected tab, so after withdrawing the app shows the applications
            // tab.
            Assert.Contains("*Başvurularım", screen);
            Assert.DoesNotContain("Yetenek Programı", screen);
            Assert.True(Application(3).Withdrawn);
        }

        [Fact]
        public void TheToolProcessStageShowsTheExamDatesAndTheQuestions()
        {
            string screen = Open("Veri Analisti");

            // A stage with more than one exam date range shows each range in grid_MoreThanOne,
            // followed by the question bullets.
            Assert.Contains(string.Join(NL, "grid_MoreThanOne Grid", "lbl_MoreThanOneDate1 Label \"20.02.2024 - 27.02.2024\"",
                "lbl_MoreThanOneDate2 Label \"20.02.2024 - 24.02.2024\"", "stack_BulletInfos StackLayout",
                "lbl_BulletTitle Label \"Online Uygulamalar kaç bölümden oluşuyor?\""), screen);
        }

        [Fact]
        public void TheInterviewStageShowsEachInterviewBooksACollectiveSlotAndOpensItsLinks()
        {
            string screen = Open("Yazılım Geliştirme Uzmanı");
            // Each interview shows its number, date, address with map text, and one line per
            // interviewer, in this order.
            Assert.Contains(string.Join(NL, "lbl_InterviewTitle Label \"1. Görüşme Detayları\"", "lbl_InterviewDate Label \"12.03.2024 14:00\"",
                "lbl_Address Label \"Teknoloji Grubu Genel Müdürlüğü, Maslak / İstanbul\\nHaritada Gör\"",
                "lbl_Interviewer Label \"Elif Demir\"", "lbl_Interviewer Label \"Murat Aksoy\""), screen);

            // This is the second interview of the second stage, since both lists count from 0. It
            // is read before booking and checked after, so the booking must show on this same
            // object.
            var interview = Application(1).Stages[1].Interviews[1];
            // Choosing a slot opens the confirmation page, and stack_Add then books it.
            Assert.StartsWith("AddOrUpdateSlotPage", Run("tap stack_ChooseSlot", "tap stack_slots/10"));
            screen = Phone.Run("tap stack_Add");

            Assert.Contains("lbl_InterviewDate Label \"20.03.2024 14:00 - 16:00\"", screen);
            // After booking, the interview's date text is the slot's range and the booked
            // collective slot's remaining quota reads 2.
            Assert.Equal(("20.03.2024 14:00 - 16:00", 2), (interview.InterviewDateText, interview.CollectiveInterviews[1].RemainingQuota));
            // The second address label and the fourth bullet are links; each tap is printed as an
            // [open] line, which Printed returns.
            Run("tap lbl_Address#2", "tap lbl_BulletText#4");
            Assert.Contains("[open] geo:41.1086,29.0207?q=41.1086,29.0207", Printed());
            Assert.Contains("[open] https://careers.example/Blog/mulakat-ipuclari", Printed());
        }

        [Fact]
        public void ARefereeIsAddedEditedAndDeletedAndTheListFollowsTheServer()
        {
            Open("Yazılım Geliştirme Uzmanı");

            // Input typed in lowercase is expected back title-cased on the card, and the phone
            // number gets the +90 prefix.
            string screen = Run("tap stack_AddNewReference", "type entry_Firstname zeynep", "type entry_Lastname kaya", "type entry_MobilePhone 5334445566",
                "type entry_WorkingCompanyAndUnit finans grubu", "type entry_Title müdür", "tap stack_Add");
            Assert.Contains(string.Join(NL, "lbl_ReferenceName Label \"Zeynep Kaya\"", "img_EditReference SvgCachedImage \"ic_edit.svg\"",
                "lbl_ReferencePhone Label \"+90 5334445566\"", "lbl_ReferenceCompany Label \"Finans Grubu\"", "lbl_ReferencePosition Label \"Müdür\""), screen);

            // #2 is the referee just added, listed after the sample one.
            screen = Run("tap img_EditReference#2", "type entry_Title genel müdür", "tap stack_Update");
            Assert.Contains("lbl_ReferencePosition Label \"Genel Müdür\"", screen);

            // #1 is the sample referee, which is deleted here.
            screen = Run("tap img_EditReference#1", "tap stack_Delete");
            Assert.DoesNotContain("Kemal Arslan", screen);
            // The store keeps exactly one referee, the edited one, and its Name holds only the
            // first name.
            var reference = Assert.Single(Application(1).References);
            Assert.Equal(("Zeynep", "Genel Müdür", "+90 5334445566"), (reference.Name, reference.Position, reference.CellPhoneText));
        }

        [Fact]
        public void ARefereeWithAMissingFieldIsNotSaved()
        {
            Open("Yazılım Geliştirme Uzmanı");

            // Only the first name is filled in before saving.
            string screen = Run("tap stack_AddNewReference", "type entry_Firstname zeynep", "tap stack_Add");

            // The form stays open instead of returning to the application.
            Assert.StartsWith("AddOrUpdateApplicantReferencePage", screen);
            // The empty last-name entry keeps its empty placeholder and shows the required-field
            // error directly below it.
            Assert.Contains("entry_Lastname BorderlessEntry placeholder \"\"" + NL + "lbl_LastnameError Label \"Bu alanı doldurmalısın\"", screen);
            // The store still holds only the sample referee.
            Assert.Single(Application(1).References);
        }
    }
}
