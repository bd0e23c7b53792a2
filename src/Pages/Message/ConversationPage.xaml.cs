using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ApplicantApp.Pages.Message.Partials;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.ViewModels.Message;
using System.Linq;
using System.ComponentModel;
using ApplicantApp.Helpers;
using FFImageLoading.Svg.Forms;

namespace ApplicantApp.Pages.Message
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConversationPage : ContentPage
    {
        private Guid applicationId;
        public Guid ApplicationId
        {
            get { return applicationId; }
            set
            {
                if (applicationId == value) return;
                applicationId = value;
                OnPropertyChanged(nameof(ApplicationId));
            }
        }
        private string hrFullName;
        public string HRFullName
        {
            get { return hrFullName; }
            set
            {
                if (string.Equals(hrFullName, value)) return;
                hrFullName = value;
                OnPropertyChanged(nameof(HRFullName));
            }
        }
        private string hrPictureBase64;
        public string HRPictureBase64
        {
            get { return hrPictureBase64; }
            set
            {
                if (string.Equals(hrPictureBase64, value)) return;
                hrPictureBase64 = value;
                OnPropertyChanged(nameof(HRPictureBase64));
            }
        }

        /// <summary>
        /// This is rebuilt from App.ApplicantImageBase64 on every read, so it follows changes to
        /// that value.
        /// </summary>
        public string ApplicantPicture
        {
            get
            {
                return StringHelper.Base64ImagePrefix(App.ApplicantImageBase64);
            }
        }

        private bool messageSending;
        public bool MessageSending
        {
            get { return messageSending; }
            set
            {
                if (messageSending == value)
                    return;

                messageSending = value;
                OnPropertyChanged(nameof(MessageSending));
            }
        }

        private bool canSendMessage;
        public bool CanSendMessage
        {
            get { return canSendMessage; }
            set
            {
                if (canSendMessage == value)
                    return;

                canSendMessage = value;
                OnPropertyChanged(nameof(CanSendMessage));
            }
        }

        private bool firstScroll;
        public bool FirstScroll
        {
            get { return firstScroll; }
            set
            {
                if (firstScroll == value)
                    return;

                firstScroll = value;
                OnPropertyChanged(nameof(FirstScroll));
            }
        }

        ConversationPageViewModel _viewModel = new ConversationPageViewModel();

        public ConversationPage()
        {
            InitializeComponent ();

            BindingContext = _viewModel;
            {
                var g = new TapGestureRecognizer();
                g.Tapped += (sender, e) =>
                {
                    CreateMessage();
                };
                stack_Send.GestureRecognizers.Add(g);
            }
            {
                var g = new TapGestureRecognizer();
                g.Tapped += (sender, e) =>
                {
                    // The back arrow closes this page as a modal, so it must have been pushed with
                    // PushModalAsync.
                    Navigation.PopModalAsync();
                };
                stack_TopBack.GestureRecognizers.Add(g);
            }
        }

        /// <summary>
        /// On iOS only, the root is shifted up 100 units over 200 ms. The unfocus branch moves it
        /// back to 0, and Android is left unchanged.
        /// </summary>
        private void SetLayoutPosition(bool onFocus)
        {
            if (onFocus)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    _ = stack_Root.TranslateTo(0, -100, 200);
                }
            }
            else
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    _ = stack_Root.TranslateTo(0, 0, 200);
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            BuildUI();
        }

        /// <summary>
        /// Called from every OnAppearing, including after a modal such as SurveyPage closes, so the
        /// whole list is fetched and rebuilt each time. The fetch runs off the UI thread, and every
        /// view change is posted back to the main thread.
        /// </summary>
        private void BuildUI()
        {
            _ = Task.Run(async () =>
            {
                var mesages = await _viewModel.Run(_viewModel.GetMessagesOfApplication(ApplicationId));
                if (mesages != null && mesages.Any())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The header label binds to the view model, not to this page, so the name
                        // set on the page is copied over here.
                        _viewModel.HRFullName = HRFullName;

                        // Clearing first stops a repeat appearance from adding the same bubbles
                        // twice.
                        stack_Messages.Children.Clear();
                        foreach (var item in mesages)
                        {
                            View v = null;
                            if (item.DirectionTypeCode == DirectionType.FromHR)
                            {
                                v = new YourMessagePartialView(item.MessageId, item.Message, HRPictureBase64, item.ScheduledStartText, item.IsRelatedToSurvey);
                                if (item.IsRelatedToSurvey)
                                {
                                    var tapGestureRecognizer = new TapGestureRecognizer();
                                    // Each tap opens a fresh SurveyPage for this message's own
                                    // survey session.
                                    tapGestureRecognizer.Tapped += async (s, e) => {
                                        await Navigation.PushModalAsync(new SurveyPage() { SurveySessionId = item.SurveySessionId });
                                    };
                                    v.GestureRecognizers.Add(tapGestureRecognizer);
                                }
                            }
                            else if (item.DirectionTypeCode == DirectionType.FromApplicant)
                            {
                                v = new MyMessagePartialView(item.MessageId, item.Message, ApplicantPicture, item.ScheduledStartText);
                            }
                            stack_Messages.Children.Add(v);
                        }

                        // This is queued as a separate main-thread callback, so it runs after the
                        // bubbles above are added. The list is non-empty here because of the Any()
                        // check.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await scroll_Messages.ScrollToAsync(stack_Messages.Children.Last(), ScrollToPosition.End, true);
                        });

                        // The send area is hidden in XAML and is only shown here. With no messages
                        // it stays hidden, so the editor handlers can call Children.Last() on a
                        // non-empty list.
                        if (CanSendMessage)
                        {
                            grid_SendMessage.IsVisible = true;
                        }
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {

                    });
                }

                // This runs whether or not any messages came back.
                await _viewModel.RunSafe(_viewModel.SetMessagesReadStatus(ApplicationId));
            });
        }

        private void CreateMessage()
        {
            // MessageSending blocks repeat taps while a send is in flight. Empty and
            // whitespace-only text is ignored, and only the trimmed text is sent.
            if (MessageSending == false && string.IsNullOrEmpty(editor_Message.Text) == false && string.IsNullOrEmpty(editor_Message.Text.Trim()) == false)
            {
                MessageSending = true;
                _ = Task.Run(async () =>
                {
                    var result = await _viewModel.Run(_viewModel.CreateMessage(ApplicationId, editor_Message.Text.Trim()));
                    if (result == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The local bubble has no server id, so it uses Guid.Empty and a fixed
                            // time label.
                            stack_Messages.Children.Add(new MyMessagePartialView(Guid.Empty, editor_Message.Text.Trim(), ApplicantPicture, "Şimdi"));
                            editor_Message.Text = "";
                            editor_Message.Unfocus();
                            MessageSending = false;
                            cimg_Send.Source = SvgImageSource.FromFile("ic_send_gray.svg");
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                await scroll_Messages.ScrollToAsync(stack_Messages.Children.Last(), ScrollToPosition.End, true);
                            }
                            else
                            {
                                // Off Android, a short delay comes before scrolling, so the new
                                // bubble is in place first.
                                await Task.Delay(10);
                                await scroll_Messages.ScrollToAsync(stack_Messages.Children.Last(), ScrollToPosition.End, true);
                            }
                        });
                    }
                    else
                        Device.BeginInvokeOnMainThread(() => MessageSending = false);
                });
            }
        }

        private void EditorFocused(object sender, FocusEventArgs e)
        {
            cimg_Send.Source = SvgImageSource.FromFile("ic_send_red.svg");

            // FirstScroll limits the jump to the latest message to once per focus. EditorUnFocused
            // resets it.
            if (FirstScroll == false)
            {
                FirstScroll = true;
                _ = scroll_Messages.ScrollToAsync(stack_Messages.Children.Last(), ScrollToPosition.End, true);
            }

        }

        private void EditorUnFocused(object sender, FocusEventArgs e)
        {
            FirstScroll = false;
        }

        private void EditorCompleted(object sender, EventArgs e)
        {
            // The icon goes back to grey only when nothing but whitespace is left. Focusing the
            // editor turns it red.
            if (string.IsNullOrEmpty((sender as Editor).Text) || string.IsNullOrEmpty((sender as Editor).Text.Trim()))
            {
                cimg_Send.Source = SvgImageSource.FromFile("ic_send_gray.svg");
            }
        }
    }
}
