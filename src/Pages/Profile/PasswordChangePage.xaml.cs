/*
 * Shows a modal password-change page. Tapping Close or Cancel pops the modal. Tapping Save runs
 * the view model's password change, and on success it clears the stored access token and database
 * cache and then replaces the app's root page with a new main page.
 */
using System;
using ApplicantApp.ViewModels.Profile;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ApplicantApp.Controls;
using ApplicantApp.Helpers;
using ApplicantApp.Constants;

namespace ApplicantApp.Pages.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordChangePage : ContentPage
    {
        private PasswordChangePageViewModel _viewModel = new PasswordChangePageViewModel();

        public PasswordChangePage()
        {
            InitializeComponent();
            // Bindings resolve against the same view model instance that the Save handler calls,
            // so entered values reach ChangeApplicantPassword.
            BindingContext = _viewModel;

            var closeTapGesture = new TapGestureRecognizer();
            closeTapGesture.Tapped += (sender, e) =>
            {
                Navigation.PopModalAsync();
            };

            // Both elements share one recognizer, so Close and Cancel behave identically.
            stack_Close.GestureRecognizers.Add(closeTapGesture); 
            stack_Cancel.GestureRecognizers.Add(closeTapGesture); 

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += async (sender, e) =>
            {
                // Ignores taps while IsBusy is set, so a tap during an earlier request does not
                // start another.
                if (!_viewModel.IsBusy)
                {
                    var result = await _viewModel.Run(_viewModel.ChangeApplicantPassword());

                    if (result)
                    {
                        // Setting MainPage replaces the whole navigation stack rather than pushing
                        // onto it, so the old pages, including this modal, are not kept
                        // underneath.
                        App.AccessToken = null;
                        await App.Database.ClearCache();
                        Application.Current.MainPage = new NavigationPage(new MainPage())
                        {
                            BarTextColor = Color.White,
                            BarBackgroundColor = Statics.WelvetoRed
                        };
                    }
                }
            };

            stack_Save.GestureRecognizers.Add(tapGesture);
        }
    }
}
