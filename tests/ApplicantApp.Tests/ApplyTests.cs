/*
 * Checks two wizards: the apply wizard that an advert's apply button opens, and the profile wizard
 * reached from the profile tab. ApplyTo saves a token, starts the app, opens the jobs tab and taps
 * an advert and its apply button. Each test then continues through the wizard's steps and checks
 * where the wizard ends, what the tabs show and what the Store received. Some tests clear
 * Store.JobSurveys or Store.JobQualifications first, so the step that test exercises comes
 * straight after the profile step.
 */
using System;
using System.Linq;
using Host;
using Xunit;

namespace ApplicantApp.Tests
{
    public class ApplyTests : PhoneTest
    {
        // The featured advert "Yönetici Adayı Programı" asks for two qualifications and a survey.
        const string Program = "lbl_PrestigeJobTitle#2";

        /// <summary>
        /// Signed in, the advert's apply button tapped: the wizard.
        /// </summary>
        string ApplyTo(string advert)
        {
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();
            // The advert argument is a tap selector, either a position in the list or a featured
            // advert.
            return Run("tap İş İlanları", "tap " + advert, "tap stack_Apply");
        }

        [Fact]
        public void ApplyingFromAnAdvertOpensTheApplicationsTabAndTheAdvertNoLongerOffersIt()
        {
            string screen = ApplyTo("lbl_PositionName#5");

            // The wizard opens on the profile step; for this advert its button already reads as
            // the final apply.
            Assert.StartsWith("ProfileUpdatePage", screen);
            Assert.Contains("lbl_Continue Label \"Başvuru Yap\"", screen);
            screen = Phone.Run("tap stack_Continue");
            // The starred tab is the applications tab, and the new application is listed there.
            Assert.Contains("[tabs] İş İlanları | *Başvurularım | Mesajlar | Profil", screen);
            Assert.Contains("lbl_JobName Label \"Yazılım Stajyeri\"", screen);
            // Once the applicant has applied, the advert's page no longer offers stack_Apply.
            Assert.DoesNotContain("stack_Apply", Run("tap İş İlanları", "tap lbl_PositionName#5"));
        }

        [Fact]
        public void RequiredQualificationsAreRatedInTheLookupThenTheApplicationIsMade()
        {
            // With no surveys, the wizard ends at the qualifications lookup.
            Store.JobSurveys.Clear();
            // A wizard opened on another advert and closed first stays out of it.
            ApplyTo("lbl_PositionName#5");
            // Two backs close the first wizard and its advert page; the featured advert is then
            // applied to.
            string screen = Run("tap stack_TopBack", "tap stack_TopBack", "tap " + Program, "tap stack_Apply", "tap stack_Continue");

            Assert.StartsWith("LookupSearchPage", screen);
            // Each qualification's label is shown by its child position, with its rating controls
            // after it.
            screen = Phone.Run("show requireQualificationStk");
            Assert.Contains("requireQualificationStk/4 Label \"Proje Yönetimi\"", screen);
            Assert.Contains("requireQualificationStk/14 Label \"MS Excel\"", screen);
            // "Bilmiyorum" of the second, then the second star of the first.
            screen = Run("tap requireQualificationStk/15", "tap requireQualificationStk/7", "tap stack_Add");
            // stack_Add submits the ratings and makes the application, landing on the applications
            // list.
            Assert.Contains("lbl_JobName Label \"Yönetici Adayı Programı\"", screen);
            // The advert whose wizard was closed has not been applied to.
            Assert.DoesNotContain("Yazılım Stajyeri", screen);
            // Scores are keyed by qualification ID as a string.
            var rated = Store.CompetencesOf(Store.ApplicantByEmail("aday@example.com")).Qualifications.ToDictionary(q => q.ID.ToString(), q => q.Score);
            // The second star is expected to give 2 and Bilmiyorum to give 0, beside a score of 4
            // for the other ID.
            Assert.Equal((4, 2, 0), (rated["71000000-0000-0000-0000-000000000004"], rated["71000000-0000-0000-0000-000000000006"], rated["9a000000-0000-0000-0000-000000000002"]));
        }

        [Fact]
        public void TheSurveyShowsEachKindOfQuestionAndTheServerHoldsTheAnswersOfTheApplication()
        {
            // With no qualifications, the profile step's continue leads straight to the survey.
            Store.JobQualifications.Clear();
            ApplyTo(Program);
            string screen = Phone.Run("tap stack_Continue");

            Assert.StartsWith("ApplicationSurveyPage", screen);
            screen = Phone.Run("show sl_survey_body");
            // Each number is a child position in sl_survey_body, which checks the input type shown
            // for each kind of question.
            foreach (var part in new[] { "2 SvgCachedImage \"ic_checkbox_gray.svg\"", "7 SvgCachedImage \"ic_radio_gray.svg\"", "12 CustomPicker",
                "14 CustomPicker", "16 BorderlessEntry", "18 BorderlessEntry", "19 Label \"7-) Eklemek istediklerin\"", "20 Editor" })
                Assert.Contains("sl_survey_body/" + part, screen);
            // One command answers each question: tap ticks a choice, pick sets a picker and type
            // fills an entry or the editor.
            screen = Run("tap sl_survey_body/4", "tap sl_survey_body/7", "pick sl_survey_body/12 İyi", "pick sl_survey_body/14 Hemen",
                "type sl_survey_body/16 4", "type sl_survey_body/18 45000", "type sl_survey_body/20 Hazırım.", "tap set_Survey");
            Assert.Contains("[tabs] İş İlanları | *Başvurularım | Mesajlar | Profil", screen);
            // Single requires that exactly one answer set is stored.
            var sent = Store.SurveyAnswers.Single();
            // The answers belong to the application that the wizard has just made for the featured
            // advert.
            Assert.Equal(Store.Applications.Single(a => a.JobAdId == new Guid("b1000000-0000-0000-0000-000000000009")).Id, sent.ApplicationId);
            var a = sent.Answers;
            // Answers keep question order: multiple choice, yes/no, scale, single choice, whole
            // number, currency and comment. The İyi pick is expected as scale 3.
            Assert.Equal(("5c000000-0000-0000-0000-000000000002", true, 3, "5c000000-0000-0000-0000-000000000003", 4, 45000m, "Hazırım."),
                (a[0].AnswerSelectedMultiOption.Single().ToString(), a[1].AnswerYesNo, a[2].AnswerScale, a[3].AnswerSelectedOption.ToString(),
                a[4].AnswerWholeNumber, a[5].AnswerCurrency, a[6].AnswerComment));
        }

        [Fact]
        public void AMissingRequiredAnswerIsMarkedAndClosingAsksFirst()
        {
            Store.JobQualifications.Clear();
            ApplyTo(Program);
            // Only one checkbox is ticked, so a required question is left unanswered.
            string screen = Run("tap stack_Continue", "tap sl_survey_body/2", "tap set_Survey");

            // The error label's name is lbl_error followed by the unanswered question's ID.
            Assert.Contains("lbl_error5f000000-0000-0000-0000-000000000002 Label \"Bu alanı doldurmalısın\"", screen);
            Assert.Empty(Store.SurveyAnswers);
            // Closing with unsaved answers asks for confirmation first.
            Assert.Contains("[dialog] Uyarı: Cevapları kaydetmeden çıkıyorsun, çıkmak istediğinden emin misin? (Evet | İptal)", Phone.Run("tap stack_Close"));
            // Confirming leaves the survey and returns to the profile step.
            Assert.StartsWith("ProfileUpdatePage", Phone.Run("ok"));
        }

        [Fact]
        public void OpenedFromTheProfileTabTheWizardEndsOnTheJobsTab()
        {
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();
            // Four continues walk the profile wizard to its last step.
            string screen = Run("tap lbl_OpenProfileUpdate", "tap stack_Continue", "tap stack_Continue", "tap stack_Continue", "tap stack_Continue");

            Assert.Contains("lbl_Continue Label \"İş İlanlarını Gör\"", screen);
            // Its last continue selects the jobs tab.
            Assert.Contains("[tabs] *İş İlanları | Başvurularım | Mesajlar | Profil", Phone.Run("tap stack_Continue"));
        }
    }
}
