/*
 * Shows an expired-password notice that can be dismissed or used to start a password change.
 * Tapping the top area closes the popup. Tapping the link asks the login view model for an email
 * verification code and, when an applicant id comes back, closes the popup and opens the email
 * verification page in password-change mode.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;

using ApplicantApp.Constants;
using ApplicantApp.ViewModels.LoginRegister;

namespace ApplicantApp.Pages.LoginRegister
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordExpireMessagePopup : PopupPage
    {
        public PasswordExpireMessagePopup(LoginPageViewModel _viewModel)
        {
            InitializeComponent();

            stack_TopBack.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command((obj) => { Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(Navigation); }) });

            span_goto_newpassword.TextColor = Statics.WelvetoRed;
            span_goto_newpassword.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(async (obj) => {                

                // Ignores taps while the view model is busy, so repeated taps don't send duplicate
                // code requests.
                if (_viewModel.IsBusy) return;

                var createEmailVerificationCodeForPasswordChangeResponseModel = await _viewModel.Run(_viewModel.CreateEmailVerificationCodeForPasswordChange());

                // A null response or an empty applicant id leaves the popup open and navigates
                // nowhere.
                if (createEmailVerificationCodeForPasswordChangeResponseModel != null && createEmailVerificationCodeForPasswordChangeResponseModel.ApplicantId != Guid.Empty)
                {
                    // The close is queued on the main thread and not awaited, so the modal push
                    // below does not wait for it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(Navigation);
                    });

                    // The page gets the email and password typed on the login page, flagged as
                    // coming from a password change.
                    await Navigation.PushModalAsync(new EmailVerificationPage()
                    {
                        ApplicantId = createEmailVerificationCodeForPasswordChangeResponseModel.ApplicantId,
                        Email = _viewModel.Email,
                        Password = _viewModel.Password,
                        IsFromPasswordChange = true
                    });
                }                 
            }) });
        }
    }
}
