/*
 * Displays one message with a user image and date; the constructor sets the label text and the
 * three properties, then binds the view to itself. Survey-related text containing "anket" or
 * "Anket" gets a coloured formatted label; any other text goes through MessageText. Each property
 * raises a change notification only when its value actually changes.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using ApplicantApp.Helpers;

namespace ApplicantApp.Pages.Message.Partials
{
    public partial class YourMessagePartialView : ContentView
    {
        public YourMessagePartialView()
        {
            InitializeComponent();
        }

        public YourMessagePartialView(Guid messageId, string messageText, string userImageBase64, string dateText, bool isReleatedSurvey)
        {
            InitializeComponent();

            // Only these two casings are matched, so text like "ANKET" takes the plain branch.
            if (isReleatedSurvey && (messageText.Contains("anket") || messageText.Contains("Anket")))
            {
                // Every piece is shown, with one highlighted word between each pair of pieces.
                string[] parts = messageText.Split(new[] { "Anket", "anket" }, StringSplitOptions.None);

                var formattedMessage = new FormattedString();
                for (int i = 0; i < parts.Length; i++)
                {
                    if (i > 0)
                        formattedMessage.Spans.Add(new Span { Text = "Anket", TextColor = Constants.Statics.WelvetoRed});
                    formattedMessage.Spans.Add(new Span { Text = parts[i], TextColor = Color.FromHex("#99000000") });
                }

                // In this branch MessageText stays unset, because the label is filled directly.
                this.lbl_Message.FormattedText = formattedMessage;
            }
            else
                this.MessageText = messageText;

            this.UserImageBase64 = StringHelper.Base64ImagePrefix(userImageBase64);
            this.DateText = dateText;
            // The binding context is set last, after all three properties hold their values.
            this.BindingContext = this;
        }

        #region Members
        private string _messageText;
        public string MessageText
        {
            get => _messageText;
            set
            {
                // An ordinal comparison skips the notification when the same string is assigned
                // again.
                if (string.Equals(_messageText, value, StringComparison.Ordinal)) return;
                _messageText = value;
                OnPropertyChanged(nameof(MessageText));
            }
        }

        private string _userImageBase64;
        public string UserImageBase64
        {
            get => _userImageBase64;
            set
            {
                if (string.Equals(_userImageBase64, value, StringComparison.Ordinal)) return;
                _userImageBase64 = value;
                OnPropertyChanged(nameof(UserImageBase64));
            }
        }

        string _dateText;
        public string DateText
        {
            get => _dateText;
            set
            {
                if (string.Equals(_dateText, value, StringComparison.Ordinal)) return;
                _dateText = value;
                OnPropertyChanged(nameof(DateText));

            }
        }
        #endregion
    }
}
