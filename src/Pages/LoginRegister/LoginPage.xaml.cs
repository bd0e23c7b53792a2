/*
 * Code-behind of the sign-in screen: a tap on the login stack runs the view model's token request.
 * Depending on the result, it replaces the app's main page with the tabbed home, shows the
 * password-expired popup, or opens identity verification with the typed credentials. When the page
 * appears with an empty e-mail, the cached remembered e-mail is filled in.
 */
using System;
using ApplicantApp.Pages.Master;
using ApplicantApp.ViewModels.LoginRegister;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.LoginRegister
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Set as BindingContext, so the entries and the switch read and write this view model; the
        /// password-expired popup is handed the same instance.
        /// </summary>
        private LoginPageViewModel _viewModel = new LoginPageViewModel();

        public LoginPage()
        {
            InitializeComponent();
            BindingContext = _viewModel;

            // giris yap
            TapGestureRecognizer tapLogin = new TapGestureRecognizer();
            tapLogin.Tapped += async (sender, e) =>
            {
                // Ignores taps while a request is still running, so only one sign-in is in flight.
                if (_viewModel.IsBusy)
                    return;

                var result = await _viewModel.Run(_viewModel.GetToken());
                // Replacing MainPage discards the login page and its navigation stack rather than
                // pushing on top of them.
                if (result.isSuccess)
                {
                    // Anasayfaya Git.
                    Application.Current.MainPage = new NavigationPage(new MasterTabbedPage())
                    {
                        Title = "",
                        BarTextColor = Color.White,
                        BarBackgroundColor = Constants.Statics.WelvetoRed
                    };
                }
                else if (result.error == "password_expired")
                {
                    // The popup gets this same view model instance, not a copy, so it works on the
                    // credentials typed here.
                    await Navigation.PushPopupAsync(new PasswordExpireMessagePopup(_viewModel));
                }
                else if (result.error == "identity_empty")
                {
                    // The verification page gets the e-mail and password as entered; any error
                    // other than these two leads to no navigation here.
                    await Navigation.PushModalAsync(new IdentityVerificationPage
                    {
                        Email = _viewModel.Email,
                        Password = _viewModel.Password
                    });
                }
            };
            stack_Login.GestureRecognizers.Add(tapLogin);
        }

        /// <summary>
        /// Fills the e-mail remembered by the last sign-in with RememberMe, unless the user has
        /// already typed one.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (string.IsNullOrEmpty(_viewModel.Email))
            {
                var rememberEmail = await App.Database.GetCacheItemAsync("RememberEmail");
                // A missing cache item or an empty stored value leaves the e-mail field and
                // RememberMe unchanged.
                if (rememberEmail != null && !string.IsNullOrEmpty(rememberEmail.Value))
                {
                    _viewModel.Email = rememberEmail.Value;
                    _viewModel.RememberMe = true;
                }
            }
        }
    }
}
