/*
 * Runs the account-closing modal. Close and cancel taps dismiss it. A close-account tap runs the
 * view model's close request and shows its message in an alert. On success, the session is wiped
 * and the app restarts at the main page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountClosePage : ContentPage
    {
        ViewModels.Profile.AccountClosePageViewModel _viewModel = new ViewModels.Profile.AccountClosePageViewModel();
        public AccountClosePage(Boolean LinkedInDefaultPassword)
        {
            InitializeComponent();

            BindingContext = _viewModel;
            _viewModel.LinkedInDefaultPassword = LinkedInDefaultPassword;
            entry_PasswordFrame.IsVisible = entry_PasswordLabel.IsVisible = !_viewModel.LinkedInDefaultPassword;

            var tapGestureRecognizer = new TapGestureRecognizer();

            tapGestureRecognizer.Tapped += (s, e) => { Navigation.PopModalAsync(); };

            stack_Close.GestureRecognizers.Add(tapGestureRecognizer);
            // One recognizer is shared by both stacks, so either tap pops the same modal.
            stack_Cancel.GestureRecognizers.Add(tapGestureRecognizer);

            var tapGestureRecognizerCloseAccount = new TapGestureRecognizer();

            tapGestureRecognizerCloseAccount.Tapped += async (s, e) =>
            {
                // Taps are ignored while the view model reports busy, so a request already running
                // is not sent again.
                if (!_viewModel.IsBusy)
                {
                    var result = await _viewModel.Run(_viewModel.CloseApplicantAccount());
                    Acr.UserDialogs.UserDialogs.Instance.Alert(new Acr.UserDialogs.AlertConfig { Title = ApplicantApp.Resources.AppResources.Warning, Message = result.Item2, OnAction = async () =>
                    {
                        // Item1 marks success, and the session is cleared only after the user
                        // dismisses the alert.
                        if(result.Item1)
                        {
                            new Dependency.AppClearCookies().Clear();
                            App.AccessToken = null;
                            await App.Database.ClearCache();
                            // Replacing MainPage drops the whole navigation stack, including this
                            // modal.
                            Application.Current.MainPage = new NavigationPage(new MainPage()) { BarTextColor = Color.White, BarBackgroundColor = Constants.Statics.WelvetoRed };
                        }
                    }});
                }
            };

            stack_CloseAccount.GestureRecognizers.Add(tapGestureRecognizerCloseAccount);
        }
    }
}
