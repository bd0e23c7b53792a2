/*
 * Exercises the applicant messages tab end to end. Each test opens the tab through OpenMessages,
 * drives the phone with text commands such as tap and type, and checks the returned screen dump.
 * The same tests also check the conversation objects held in Store, changing them before or
 * between commands to force an empty list or a server refusal. Reading those objects back confirms
 * what the app sent or marked.
 */
using System;
using System.Linq;
using ApplicantApi;
using Host;
using Xunit;

namespace ApplicantApp.Tests
{
    public class MessageTests : PhoneTest
    {
        static readonly Guid InterviewApplication = Guid.Parse("a1000000-0000-0000-0000-000000000001");

        /// <summary>
        /// Looked up again on every access, so it fails with Single's exception while this
        /// conversation is out of Store.
        /// </summary>
        Conversation Interview => Store.Conversations.Single(c => c.ApplicationId == InterviewApplication);

        /// <summary>
        /// The messages tab of the signed-in sample applicant.
        /// </summary>
        string OpenMessages()
        {
            // The token must be saved before Phone.Start for the tab to open as the signed-in
            // applicant.
            SaveToken(TimeSpan.FromHours(7));
            Phone.Start();
            return Phone.Run("tap Mesajlar");
        }

        [Fact]
        public void TheTabListsOneRowPerConversationWithItsUnreadCount()
        {
            // Only lbl_ lines are kept, in screen order; the second conversation shows no unread
            // count label, so the only count is the 2.
            var labels = OpenMessages().Split(Environment.NewLine).Where(l => l.StartsWith("lbl_"));

            Assert.Equal(new[]
            {
                "lbl_PageTitle Label \"Mesajlar\"",
                "lbl_HRFullName Label \"Elif Demir\"", "lbl_DateText Label \"12.03.2024\"", "lbl_HROrganization Label \"Teknoloji Grubu\"",
                "lbl_JobName Label \"Yazılım Geliştirme Uzmanı\"", "lbl_UnreadCount Label \"2\"",
                "lbl_HRFullName Label \"Can Öztürk\"", "lbl_DateText Label \"20.02.2024\"", "lbl_HROrganization Label \"Teknoloji Grubu\"",
                "lbl_JobName Label \"Veri Analisti\""
            }, labels);
        }

        [Fact]
        public void WithNoConversationTheEmptyBoxShows()
        {
            // Clearing Store before the tab opens makes the app load an empty list.
            Store.Conversations.Clear();

            string screen = OpenMessages();

            Assert.Contains("stack_NoMessage StackLayout", screen);
            Assert.DoesNotContain("scroll_Messages", screen);
        }

        [Fact]
        public void AConversationShowsItsMessagesInOrderAndIsReadOnReturn()
        {
            OpenMessages();
            // The later checks against Interview show that this row opens that conversation.
            string screen = Phone.Run("tap lbl_HRFullName#1");

            Assert.StartsWith("ConversationPage", screen);
            // Five lines are taken from the first message label on; the applicant image sits
            // between messages, so four of them are message texts.
            var lines = screen.Split(Environment.NewLine).SkipWhile(l => !l.StartsWith("lbl_Message")).Take(5);
            Assert.Equal(new[]
            {
                "lbl_Message Label \"Merhaba Ayşe, başvurun için teşekkürler. Görüşme için uygun olduğun günleri yazar mısın?\"",
                "lbl_Message Label \"Merhaba, hafta içi her gün uygunum.\"",
                "img_ApplicantImage CachedImage \"data:image/png;base64,\"",
                "lbl_Message Label \"Görüşmen 12 Mart saat 14:00'te.\"",
                "lbl_Message Label \"Görüşmeni değerlendirmek için Anketi doldurur musun?\""
            }, lines);
            // Messages with Direction 1 are read in Store, not just on screen, and the tab then
            // shows no unread badge.
            Assert.All(Interview.Messages.Where(m => (int)m.Direction == 1), m => Assert.True(m.IsRead)); // the recruiter's
            Assert.DoesNotContain("frame_UnreadCount", Phone.Run("tap stack_TopBack"));
        }

        [Fact]
        public void ASurveyMessageShowsAllItsTextAroundEachSurveyWord()
        {
            // The new text holds two survey words; the assertion needs the whole text in one
            // label.
            Interview.Messages.Single(m => m.Text.Contains("anketi")).Text = "Anketi doldurur musun? Anket beş dakika sürer.";
            OpenMessages();

            Assert.Contains("lbl_Message Label \"Anketi doldurur musun? Anket beş dakika sürer.\"", Phone.Run("tap lbl_HRFullName#1"));
        }

        [Fact]
        public void ASentMessageShowsAsTheApplicantsAndTheServerHoldsItButAnEmptyOneIsNotSent()
        {
            OpenMessages();
            // Sending with the editor still empty must leave the count at the four messages
            // present on open.
            Run("tap lbl_HRFullName#1", "tap stack_Send");
            Assert.Equal(4, Interview.Messages.Count);

            string screen = Run("type editor_Message Yarın görüşürüz.", "tap stack_Send");

            // The sent text sits right above the applicant image line, and the editor is back to
            // its placeholder.
            Assert.Contains("lbl_Message Label \"Yarın görüşürüz.\"" + Environment.NewLine + "img_ApplicantImage", screen);
            Assert.Contains("editor_Message BorderlessEditor placeholder", screen);
            var sent = Interview.Messages.Last();
            Assert.Equal(("Yarın görüşürüz.", 2), (sent.Text, (int)sent.Direction)); // the applicant's
        }

        [Fact]
        public void AfterASendTheServerRefusesTheNextSendGoesThrough()
        {
            OpenMessages();
            Phone.Run("tap lbl_HRFullName#1");
            var conversation = Interview;
            // With the conversation out of Store the send fails with a not-found dialog, which ok
            // dismisses; the kept reference lets it be added back.
            Store.Conversations.Remove(conversation);
            Assert.Contains("Başvuru bulunamadı.", Run("type editor_Message Yarın görüşürüz.", "tap stack_Send"));
            Phone.Run("ok");
            Store.Conversations.Add(conversation);

            // Tapping send again without typing proves the text stayed in the editor after the
            // failure.
            Assert.Contains("lbl_Message Label \"Yarın görüşürüz.\"", Phone.Run("tap stack_Send"));
            Assert.Equal("Yarın görüşürüz.", conversation.Messages.Last().Text);
        }

        [Fact]
        public void TheSurveyIsCancelledWithoutSendingThenAnswered()
        {
            OpenMessages();
            Phone.Run("tap lbl_HRFullName#1");
            string screen = Phone.Run("tap lbl_Message#4");

            Assert.StartsWith("SurveyPage", screen);
            Assert.Contains("lbl_Question Label \"Görüşmeyi nasıl buldun?\"", screen);
            Assert.Contains("lbl_Question Label \"Süreç boyunca bilgilendirildin mi?\"", screen);
            Assert.StartsWith("ConversationPage", Phone.Run("tap stack_Cancel"));
            // The session is held so later answers can be read from the same object.
            var session = Interview.Messages.Last().SurveySession;
            Assert.Empty(session.Answers);

            // The expected answers 4 and 3 fit five stars per question numbered on from the first,
            // making #8 the third star of the second question.
            Run("tap lbl_Message#4", "tap img_Star#4", "tap img_Star#8", "type editor_Comment Her şey yolundaydı.");
            Assert.StartsWith("ConversationPage", Phone.Run("tap stack_Send"));
            Assert.Equal(new int?[] { 4, 3 }, session.Answers.Select(a => a.AnswerScale));
            Assert.Equal("Her şey yolundaydı.", session.Comment);
        }
    }
}
