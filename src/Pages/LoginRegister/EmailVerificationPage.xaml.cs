/*
 * Shows a page where the applicant enters an email verification code. When the view model accepts
 * the code, the page either opens the password reset page or gets a token and replaces the app's
 * main page with the tabbed home page. The caller sets ApplicantId, Email, Password and
 * IsFromPasswordChange before the page appears. OnAppearing then copies the first three into the
 * view model and builds the info label that shows the email. The verify, token and resend requests
 * all go through the view model's Run wrapper.
 */
using ApplicantApp.Pages.Master;
using ApplicantApp.ViewModels.LoginRegister;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.LoginRegister
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailVerificationPage : ContentPage
    {
        /// <summary>
        /// This is the single view model instance for the page. It is the binding context, and
        /// every tap handler and BuildUI act on it.
        /// </summary>
        EmailVerificationPageViewModel _viewModel = new EmailVerificationPageViewModel();

        /// <summary>
        /// These backing fields are set by the caller after construction. They reach the view model
        /// only in BuildUI, so they must be set before the page appears.
        /// </summary>
        Guid _applicantId;
        string _email;
        string _password;
        bool _isFromPasswordChange;

        public EmailVerificationPage()
        {
            InitializeComponent();
            BindingContext = _viewModel;

            TapGestureRecognizer tap_Close = new TapGestureRecognizer();
            tap_Close.Tapped += (sender, e) =>
            {
                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(tap_Close);

            TapGestureRecognizer tap_Continue = new TapGestureRecognizer();
            tap_Continue.Tapped += async (sender, e) =>
            {
                // Taps are ignored while the view model reports IsBusy, so a second tap cannot
                // start another check during one that is still running.
                if (!_viewModel.IsBusy)
                {
                    // Navigation happens only when Run returns true for the code check. On false
                    // the page stays open with the entered code.
                    if (await _viewModel.Run<bool>(_viewModel.CheckApplicantEmailVerificationCode()))
                    {
                        // The flag picks the branch. In the password flow the reset page gets the
                        // applicant id and the code just verified. Otherwise a token is requested,
                        // and the main page is replaced only if that request also returns true.
                        if (IsFromPasswordChange)
                        {
                            // Şifremi Unuttum - Email Doğrulamadan Şifre Sıfırlama Sayfasına Git.
                            await Navigation.PushModalAsync(new ForgetPasswordPage()
                            {
                                ApplicantId = ApplicantId,
                                VerificationCode = _viewModel.VerificationCode
                            }, true);
                        }
                        else
                        {
                            // Anasayfaya Git.
                            if (await _viewModel.Run<bool>(_viewModel.GetToken()))
                            {
                                // Anasayfaya Git.
                                Application.Current.MainPage = new NavigationPage(new MasterTabbedPage())
                                {
                                    Title = "",
                                    BarTextColor = Color.White,
                                    BarBackgroundColor = Constants.Statics.WelvetoRed
                                };
                            }
                        }
                    }
                }
            };
            stack_Continue.GestureRecognizers.Add(tap_Continue);

            TapGestureRecognizer tap_Back = new TapGestureRecognizer();
            tap_Back.Tapped += (sender, e) =>
            {
                Navigation.PopModalAsync();
            };
            stack_Back.GestureRecognizers.Add(tap_Back);

            TapGestureRecognizer tap_GetNewVerificationCode = new TapGestureRecognizer();
            tap_GetNewVerificationCode.Tapped += async (sender, e) =>
            {
                // The bool result of asking for a new code is not used by this page.
                await _viewModel.Run<bool>(_viewModel.CreateNewEmailVerificationCode());
            };
            lbl_GetNewVerificationCode.GestureRecognizers.Add(tap_GetNewVerificationCode);
        }

        /// <summary>
        /// This handler is async void because it overrides a void lifecycle method. It runs on
        /// every appearance, including the return from a pushed modal, so the values are copied and
        /// the label is rebuilt each time.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await BuildUI();
        }

        private async Task BuildUI()
        {
            // The property copy runs on a pool thread, while the label must be built on the main
            // thread. BeginInvokeOnMainThread only queues that work, so BuildUI can finish before
            // the label is set.
            await Task.Run(() =>
            {
                _viewModel.ApplicantId = ApplicantId;
                _viewModel.Email = Email;
                _viewModel.Password = Password;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await PrepareEmailInfoText();
                });
            });
        }

        private async Task PrepareEmailInfoText()
        {
            // Task.Run here only posts work to the main thread. The actual span building happens
            // in the queued delegate.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Email Adres...
                    FormattedString fs = new FormattedString();
                    // The email comes first in bold, followed by the message picked by
                    // IsFromPasswordChange: the reset-password text when true, the plain
                    // verification text when false.
                    fs.Spans.Add(new Span
                    {
                        Text = Email,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = Constants.Statics.WelvetoFontGray
                    });

                    fs.Spans.Add(new Span
                    {
                        Text = IsFromPasswordChange
                            ? ApplicantApp.Resources.AppResources.EmailVerificationPageTextForPassword
                            : ApplicantApp.Resources.AppResources.EmailVerificationPageText,
                        TextColor = Constants.Statics.WelvetoFontGray
                    });

                    lbl_EmailInfoText.FormattedText = fs;
                });
            });
        }

        public Guid ApplicantId
        {
            get
            {
                return _applicantId;
            }
            set
            {
                // Unchanged values return early, so OnPropertyChanged fires only on a real change.
                if (_applicantId == value)
                    return;

                _applicantId = value;

                OnPropertyChanged(nameof(ApplicantId));
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                // The comparison is ordinal, so an email that differs only in letter case counts
                // as a change and raises the notification.
                if (string.Equals(_email, value, StringComparison.Ordinal))
                    return;

                _email = value;

                OnPropertyChanged(nameof(Email));
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal))
                    return;

                _password = value;

                OnPropertyChanged(nameof(Password));
            }
        }

        public bool IsFromPasswordChange
        {
            get
            {
                return _isFromPasswordChange;
            }
            set
            {
                if (_isFromPasswordChange == value)
                    return;

                _isFromPasswordChange = value;

                OnPropertyChanged(nameof(IsFromPasswordChange));
            }
        }
    }
}
