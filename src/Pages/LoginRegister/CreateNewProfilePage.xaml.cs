/*
 * Builds the profile-creation screen, which offers registration by email, by LinkedIn, or by Apple
 * sign-in; the Apple option is shown only on iOS and only when the service reports it is
 * available. The email and LinkedIn tap handlers open their pages modally and share the
 * IsPagePopuped flag, so repeated taps push only one page until OnAppearing clears the flag. The
 * Apple path signs in through the dependency service and asks a view model for a token. On success
 * it replaces the app's main page; on failure it picks a follow-up page or dialog from the
 * returned error code.
 */
using System;
using Acr.UserDialogs;
using ApplicantApp.Constants;
using ApplicantApp.Dependency;
using ApplicantApp.Resources;
using ApplicantApp.ViewModels.LoginRegister;
using Refit;
using Xamarin.Forms;

namespace ApplicantApp.Pages.LoginRegister
{
    public partial class CreateNewProfilePage : ContentPage
    {
        /// <summary>
        /// Double-tap guard: it is set just before a modal push and reset in OnAppearing.
        /// </summary>
        public bool IsPagePopuped = false;
        /// <summary>
        /// Resolved in the constructor and may be null when no implementation is registered.
        /// </summary>
        IAppleSignInService appleSignIn;
        public CreateNewProfilePage()
        {
            InitializeComponent();

            //Apple sign in.
            appleSignIn = DependencyService.Get<IAppleSignInService>();
            // The null-conditional access with "?? false" keeps the stack hidden, rather than
            // throwing, when the service is missing.
            stk_signinapple.IsVisible = (appleSignIn?.IsAvailable ?? false) && Device.RuntimePlatform == "iOS";

            var loginToolbarItem = new ToolbarItem
            {
                Text = AppResources.DoLogin,
                Command = new Command((act) => Navigation.PopAsync())
            };
            this.ToolbarItems.Add(loginToolbarItem);

            TapGestureRecognizer stackCreateWithEmail = new TapGestureRecognizer();
            stackCreateWithEmail.Tapped += (sender, e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    // The flag is set before the push, so a second tap during the open animation
                    // is ignored.
                    Navigation.PushModalAsync(new CreateProfileWithEmailPage(), true);
                }
            };
            stack_CreateProfileWithEmail.GestureRecognizers.Add(stackCreateWithEmail);

            TapGestureRecognizer gridCreateWithLinkedin = new TapGestureRecognizer();
            gridCreateWithLinkedin.Tapped += (sender, e) =>
            {
                //IsPagePopuped control
                if (!IsPagePopuped)
                {
                    // The clearing runs before the LinkedIn page is created and pushed.
                    new AppClearCookies().Clear();
                    IsPagePopuped = true;
                    // The push is queued on the main thread, but the flag was already set
                    // synchronously, so a tap arriving before the push runs is still blocked.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var loginOrRegisterWithLinkedinPage = new LoginOrRegisterWithLinkedinPage
                        {
                            LinkedinPageType = LinkedinPageTypes.Register
                        };
                        await Navigation.PushModalAsync(loginOrRegisterWithLinkedinPage, true);
                    });
                }
            };
            grid_CreateProfileWithLinkedin.GestureRecognizers.Add(gridCreateWithLinkedin);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Runs whenever this page comes back into view, such as after a modal page closes, so
            // the tap handlers work again.
            IsPagePopuped = false;
        }

        private async void SignIn_Event(object sender, EventArgs e)
        {
            // A fresh view model is created for each attempt, and its Run result carries
            // isSuccess, error and errorDescription.
            LoginPageViewModel _viewModel = new LoginPageViewModel();
            var account = await appleSignIn.SignInAsync();
            // A null account ends the handler with nothing shown.
            if (account != null)
            {
                var tokenResult = await _viewModel.Run(_viewModel.GetTokenWithAppleID(account.UserId, account.Email));

                if (tokenResult.isSuccess)
                {
                    // Sent before the main page is swapped, so any subscribers hear of it while
                    // this page still exists.
                    MessagingCenter.Send<CreateNewProfilePage>(this, "IsPagePopuped");
                    // Replaces the whole navigation stack, so the user cannot navigate back to
                    // this page.
                    Application.Current.MainPage = new NavigationPage(new Master.MasterTabbedPage()) { Title = "", BarTextColor = Color.White, BarBackgroundColor = Statics.WelvetoRed };
                }
                else
                {
                    // The error code chooses the next step: verification opens at once, after an
                    // alert, after a merge confirmation, not at all (mismatch), or as the
                    // fallback.
                    if (tokenResult.error == "identity_empty")
                    {
                        MessagingCenter.Send<CreateNewProfilePage>(this, "IsPagePopuped");
                        // The generated password is 15 helper-made characters followed by "*".
                        await Navigation.PushModalAsync(new IdentityVerificationPage
                        {
                            Name = account.Name,
                            Surname = account.SurName,
                            AppleId = account.UserId,
                            Email = account.Email,
                            Password = Helpers.StringHelper.GenerateString(15) + "*"
                        }, true);
                    }
                    else if (tokenResult.error == "username_has_no_Email_Verification")
                    {
                        UserDialogs.Instance.Alert(new Acr.UserDialogs.AlertConfig
                        {
                            Message = tokenResult.errorDescription,
                            Title = AppResources.Warning,
                            OkText = AppResources.Ok,
                            OnAction = async () =>
                            {
                                MessagingCenter.Send<CreateNewProfilePage>(this, "IsPagePopuped");
                                await Navigation.PushModalAsync(new IdentityVerificationPage
                                {
                                    Name = account.Name,
                                    Surname = account.SurName,
                                    AppleId = account.UserId,
                                    Email = account.Email,
                                    Password = Helpers.StringHelper.GenerateString(15) + "*"
                                }, true);
                            }
                        });
                    }
                    else if (tokenResult.error == "appleID_Empty")
                    {
                        var confirmConfig = new Acr.UserDialogs.ConfirmConfig
                        {
                            Message = tokenResult.errorDescription,
                            Title = AppResources.Warning,
                            OkText = AppResources.Ok,
                            CancelText = AppResources.Cancel,
                            OnAction = async obj =>
                            {
                                // The merge page opens only when the user confirms; cancelling
                                // does nothing.
                                if (obj)
                                {
                                    await Navigation.PushModalAsync(new AccountMergeWithAppleID
                                        (tokenResult.errorDescription, account.Name, account.SurName, account.Email, account.UserId), true);
                                }
                            }
                        };
                        _viewModel.ShowConfirm(confirmConfig);
                    }
                    else if (tokenResult.error == "appleID_missmatch")
                    {
                        _viewModel.ShowAlertMessage(tokenResult.errorDescription);
                    }
                    else
                    {
                        // Unlike the "identity_empty" branch, this fallback sends no IsPagePopuped
                        // message before pushing.
                        await Navigation.PushModalAsync(new IdentityVerificationPage
                        {
                            Name = account.Name,
                            Surname = account.SurName,
                            AppleId = account.UserId,
                            Email = account.Email,
                            Password = Helpers.StringHelper.GenerateString(15) + "*"
                        }, true);
                    }

                }

            }
        }
    }
}
