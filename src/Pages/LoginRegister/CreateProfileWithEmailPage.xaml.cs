/*
 * Collects the email and password for a new profile and, when the page was opened with an AppleId,
 * tries an Apple ID token login first and only falls back to the email/password check for
 * unrecognised error codes. The creator fills the page properties before the page appears, and
 * each time it appears BuildUI copies them into the entries and the view model. The Continue tap
 * then reads the view model's Email and Password and the page's AppleId, Name and Surname. On
 * success it replaces the app's main page, opens a merge or verification page, or shows the
 * server's message.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ApplicantApp.Constants;
using ApplicantApp.Pages.Master;
using ApplicantApp.ViewModels.LoginRegister;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.LoginRegister
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateProfileWithEmailPage : ContentPage
    {
        /// <summary>
        /// Holds the form state. The Continue handler reads Email and Password from here, not from
        /// the page properties.
        /// </summary>
        private CreateProfileWithEmailPageViewModel _viewModel = new CreateProfileWithEmailPageViewModel();

        private string _email;
        private string _name;
        private string _surname;
        private string _appleId;
        private string _password;

        public string Email
        {
            get { return _email; }
            set
            {
                // An ordinal comparison skips the change notification when the same value is
                // assigned again. The other setters below follow the same pattern.
                if (string.Equals(_email, value, StringComparison.Ordinal))
                    return;
                _email = value;
                OnPropertyChanged("Email");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Surname
        {
            get { return _surname; }
            set
            {
                if (string.Equals(_surname, value, StringComparison.Ordinal))
                    return;
                _surname = value;
                OnPropertyChanged("Surname");
            }
        }

        public string AppleId
        {
            get { return _appleId; }
            set
            {
                if (string.Equals(_appleId, value, StringComparison.Ordinal))
                    return;
                _appleId = value;
                OnPropertyChanged("AppleId");
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal))
                    return;
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        public CreateProfileWithEmailPage()
        {
            InitializeComponent();
            // Bindings without an explicit source resolve against the view model, not against the
            // page's own properties.
            BindingContext = _viewModel;

            // ne tap yapilirsa profil sayfasi modal kapanir
            TapGestureRecognizer tap = new TapGestureRecognizer();
            // The pop is not awaited, so the tap handler returns before the modal has closed.
            tap.Tapped += (sender, e) => { Navigation.PopModalAsync(); };
            stack_Close.GestureRecognizers.Add(tap);

            // devam et
            TapGestureRecognizer tapContinue = new TapGestureRecognizer();
            tapContinue.Tapped += async (sender, e) =>
            {
                // Taps are ignored while the view model reports busy, so a second tap cannot start
                // an overlapping login or check.
                if (!_viewModel.IsBusy)
                {
                    if (!string.IsNullOrEmpty(AppleId)) // Apple Id ile login olmak istedi
                    {
                        var loginPageViewmodel = new LoginPageViewModel();
                        // The token request uses the view model's Email, which is what the user
                        // typed or BuildUI copied in, not the page's Email property.
                        var tokenResult = await loginPageViewmodel.Run(
                            loginPageViewmodel.GetTokenWithAppleID(AppleId, _viewModel.Email));

                        if (tokenResult.isSuccess) // Apple ID ile login olma basarili
                        {
                            MessagingCenter.Send(this, "IsPagePopuped");
                            // Replacing MainPage sets a new root navigation page around the tabbed
                            // page, leaving this modal flow behind.
                            Application.Current.MainPage = new NavigationPage(new MasterTabbedPage())
                            {
                                Title = "",
                                BarTextColor = Color.White,
                                BarBackgroundColor = Statics.WelvetoRed
                            };
                        }
                        else
                        {
                            // The server's errorDescription becomes the confirm text. The merge
                            // page also receives it along with the name, surname, email and
                            // AppleId.
                            if (tokenResult.error == "appleID_Empty") //Apple id gönderilmemiş. Email ile kaydolmak istedi ->
                            {
                                ConfirmConfig confirmConfig = new ConfirmConfig
                                {
                                    Message = tokenResult.errorDescription,
                                    Title = ApplicantApp.Resources.AppResources.Warning,
                                    OkText = ApplicantApp.Resources.AppResources.Ok,
                                    CancelText = ApplicantApp.Resources.AppResources.Cancel,
                                    OnAction = async (obj) =>
                                    {
                                        // The argument is true only when the user chose OK. Cancel
                                        // leaves the user on this page.
                                        if (obj)
                                        {
                                            MessagingCenter.Send(this, "IsPagePopuped"); // ust uste modal accilmamasi icin
                                            await Navigation.PushModalAsync(
                                                new AccountMergeWithAppleID(tokenResult.errorDescription, Name, Surname, _viewModel.Email, AppleId));
                                        }
                                    }
                                };
                                _viewModel.ShowConfirm(confirmConfig);
                            }
                            else if (tokenResult.error == "appleID_missmatch") // girilen appleID ve email bir hesaba bağlı değil. hatalı giriş.
                            {
                                // A mismatch only shows the message. The user stays here and can
                                // edit the email and tap Continue again.
                                _viewModel.ShowAlertMessage(tokenResult.errorDescription);
                            }
                            else // normal şifre ile login
                            {
                                // Any other error code is treated like having no AppleId and runs
                                // the same email/password check as the branch below.
                                if (await _viewModel.Run(_viewModel.CheckApplicantEmailAndPassword()))
                                {
                                    await Navigation.PushModalAsync(
                                        new IdentityVerificationPage
                                        {
                                            Password = _viewModel.Password,
                                            Email = _viewModel.Email,
                                            AppleId = AppleId,
                                            Name = Name,
                                            Surname = Surname
                                        });
                                }
                            }
                        }

                    }
                    else // normal şifre ile login
                    {
                        // The verification page gets both the view model's credentials and the
                        // page's AppleId, Name and Surname, so the AppleId travels with the flow
                        // even on this path.
                        if (await _viewModel.Run(_viewModel.CheckApplicantEmailAndPassword()))
                        {
                            await Navigation.PushModalAsync(
                                new IdentityVerificationPage
                                {
                                    Password = _viewModel.Password,
                                    Email = _viewModel.Email,
                                    AppleId = AppleId,
                                    Name = Name,
                                    Surname = Surname
                                });
                        }
                    }
                }
            };
            stack_Continue.GestureRecognizers.Add(tapContinue);

            entry_Email.TextChanged += (sender, args) => { ((Entry)sender).Text = ((Entry)sender).Text.ToLower(); };
        }

        /// <summary>
        /// This is async void because it overrides a void method. It runs on every appearance, so
        /// returning from a modal re-copies the properties into the form.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await BuildUI();
        }

        private async Task BuildUI()
        {
            // BeginInvokeOnMainThread queues the work and returns at once, so the BuildUI task
            // finishes before these UI updates have run.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (string.IsNullOrEmpty(AppleId))
                {
                    lbl_title.Text = ApplicantApp.Resources.AppResources.CreateNewProfileWithEmailPageText;
                }
                else // Apple id ile kayit olmak istediyse
                {
                    // In the Apple ID case the password section is hidden, and the password fields
                    // are filled from the Password property so the check still has values.
                    stk_password_content.IsVisible = false;
                    lbl_title.Text = ApplicantApp.Resources.AppResources.CreateNewProfileWithOnlyEmailPageText;
                    _viewModel.Email = entry_Email.Text = Email ?? entry_Email.Text ?? string.Empty;
                    _viewModel.Password = entry_Password.Text = Password;
                    // ConfirmPassword gets the same value as Password, so the two always match in
                    // this path.
                    _viewModel.ConfirmPassword = entry_ConfirmPassword.Text = Password;
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await SampleTask();
                });
            });
        }

        private async Task SampleTask()
        {
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                });
            });
        }
    }
}
