/*
 * Builds a settings screen whose constructor wires tap gestures for going back, changing the
 * password, closing the account, signing out and two notification toggles. The constructor flag
 * hides the change-password row and is passed on to the account-close page. IsPagePopuped stops a
 * second modal page from being pushed until this page appears again. Both toggles and the status
 * load in BuildUI share one view model, and taps are ignored while it reports IsBusy. Each toggle
 * is drawn as on (red background, thumb at End) or off (gray background, thumb at Start).
 */
using ApplicantApp.Constants;
using ApplicantApp.Dependency;
using ApplicantApp.Helpers;
using ApplicantApp.ViewModels.Profile;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPage : ContentPage
    {
        /// <summary>
        /// Set when a modal page is pushed from here and cleared in OnAppearing.
        /// </summary>
        bool isPagePopuped = false;
        public bool IsPagePopuped
        {
            get => isPagePopuped;
            set
            {
                // Skips the change notification when the value is unchanged.
                if (isPagePopuped == value) return;
                isPagePopuped = value;
                OnPropertyChanged(nameof(IsPagePopuped));
            }
        }
        /// <summary>
        /// Created once per page instance and holds both notification flags that the toggles and
        /// BuildUI read and write.
        /// </summary>
        NotificationStatusPageViewModel _viewModel = new NotificationStatusPageViewModel();
        public SettingPage(bool LinkedInDefaultPassword)
        {
            InitializeComponent();
            // A true flag hides the change-password row, so its tap handler can never fire.
            stack_changePassword.IsVisible = !LinkedInDefaultPassword;
            var topBackGesture = new TapGestureRecognizer();
            topBackGesture.Tapped += delegate (object sender, EventArgs e)
            {
                // The pop is not awaited, so the handler returns at once.
                Navigation.PopModalAsync();
            };
            stack_TopBack.GestureRecognizers.Add(topBackGesture);

            var changePasswordGesture = new TapGestureRecognizer();
            changePasswordGesture.Tapped += delegate (object sender, EventArgs e)
            {
                // A quick double tap would otherwise push two password pages; the guard stays set
                // until this page reappears.
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    Navigation.PushModalAsync(new PasswordChangePage());
                }
            };
            stack_changePassword.GestureRecognizers.Add(changePasswordGesture);

            TapGestureRecognizer SendMobileNotificationChangeStatusTapGesture = new TapGestureRecognizer();
            SendMobileNotificationChangeStatusTapGesture.Tapped += async (s, e) =>
            {
                // Skips the tap while a request is in flight, so a second flip cannot overlap a
                // pending server call.
                if (_viewModel.IsBusy)
                    return;
                // The switch flips locally before the server call, so the UI shows the new state
                // at once. If the server call fails, the local value and visuals are restored.
                _viewModel.SendMobileNotification = !_viewModel.SendMobileNotification;
                if (_viewModel.SendMobileNotification)
                {
                    stack_SendMobileNotification.BackgroundColor = Statics.WelvetoRed;
                    frame_SendMobileNotification.HorizontalOptions = LayoutOptions.End;
                }
                else
                {
                    stack_SendMobileNotification.BackgroundColor = Statics.WelvetoGray;
                    frame_SendMobileNotification.HorizontalOptions = LayoutOptions.Start;
                }
                if (!await _viewModel.Run(_viewModel.ChangeApplicantMobileNotificationStatus()))
                {
                    // Reverts by flipping again. For example, off becomes on (red, End) on tap; if
                    // Run returns false, the value goes back to off and the visuals back to gray
                    // and Start.
                    _viewModel.SendMobileNotification = !_viewModel.SendMobileNotification;
                    stack_SendMobileNotification.BackgroundColor = _viewModel.SendMobileNotification ? Statics.WelvetoRed : Statics.WelvetoGray;
                    frame_SendMobileNotification.HorizontalOptions = _viewModel.SendMobileNotification ? LayoutOptions.End : LayoutOptions.Start;
                }
            };
            stack_SendMobileNotification.GestureRecognizers.Add(SendMobileNotificationChangeStatusTapGesture);

            TapGestureRecognizer SendEmailNotificationChangeStatusTapGesture = new TapGestureRecognizer();
            SendEmailNotificationChangeStatusTapGesture.Tapped += async (s, e) =>
            {
                if (_viewModel.IsBusy)
                    return;
                // Same optimistic flip and rollback as the mobile toggle, applied to the email
                // flag and controls.
                _viewModel.SendEmailNotification = !_viewModel.SendEmailNotification;
                if (_viewModel.SendEmailNotification)
                {
                    stack_SendEmailNotification.BackgroundColor = Statics.WelvetoRed;
                    frame_SendEmailNotification.HorizontalOptions = LayoutOptions.End;
                }
                else
                {
                    stack_SendEmailNotification.BackgroundColor = Statics.WelvetoGray;
                    frame_SendEmailNotification.HorizontalOptions = LayoutOptions.Start;
                }
                if (!await _viewModel.Run(_viewModel.ChangeApplicantEmailNotificationStatus()))
                {
                    _viewModel.SendEmailNotification = !_viewModel.SendEmailNotification;
                    stack_SendEmailNotification.BackgroundColor = _viewModel.SendEmailNotification ? Statics.WelvetoRed : Statics.WelvetoGray;
                    frame_SendEmailNotification.HorizontalOptions = _viewModel.SendEmailNotification ? LayoutOptions.End : LayoutOptions.Start;
                }
            };
            stack_SendEmailNotification.GestureRecognizers.Add(SendEmailNotificationChangeStatusTapGesture);

            var closeAccountGesture = new TapGestureRecognizer();
            closeAccountGesture.Tapped += delegate (object sender, EventArgs e)
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    // Shares the IsPagePopuped guard with the password row, so only one of the two
                    // pages can be opened per appearance.
                    Navigation.PushModalAsync(new AccountClosePage(LinkedInDefaultPassword));
                }
            };
            stack_closeAccount.GestureRecognizers.Add(closeAccountGesture);

            TapGestureRecognizer signOutTapGesture = new TapGestureRecognizer();
            signOutTapGesture.Tapped += async (s, e) =>
            {
                // Read before ClearCache runs so that, when non-null, it can be written back under
                // its key afterwards and kept through sign-out.
                var appleSignInAccount = await App.AppleIDSingIn();
                var cookiesClear = new AppClearCookies();
                cookiesClear.Clear();
                // Clears the in-memory token before the cache is wiped.
                App.AccessToken = null;
                await App.Database.ClearCache();
                if(appleSignInAccount != null)
                await App.Database.SaveCacheItemAsync(new CacheItem { Key = "AppleIDSingIn", Value = JsonConvert.SerializeObject(appleSignInAccount) });
                // Replacing the root page drops this modal page and the whole stack beneath it,
                // returning the user to a fresh start page.
                Application.Current.MainPage = new NavigationPage(new MainPage())
                {
                    BarTextColor = Color.White,
                    BarBackgroundColor = Statics.WelvetoRed
                };
            };
            frame_SignOut.GestureRecognizers.Add(signOutTapGesture);
        }
        protected async override void OnAppearing()
        {
            // Returning from a pushed password or account page makes this page appear again, so
            // the guard is reset here to allow new taps.
            IsPagePopuped = false;
            base.OnAppearing();
            // Reloads the notification status each time the page appears.
            await BuildUI();
        }
        public async Task BuildUI()
        {
            // BeginInvokeOnMainThread only queues the work, so the awaited task finishes before
            // the status is loaded and the toggles are painted.
            await Task.Run(() => {
                Device.BeginInvokeOnMainThread(async () => {
                    // When a toggle request is still running, the refresh is skipped and the
                    // toggles keep their current look.
                    if (!_viewModel.IsBusy)
                    {
                        var response = await _viewModel.Run(_viewModel.GetApplicantNotificationStatus());
                        // If the load fails, nothing is repainted and the toggles stay as they
                        // were.
                        if (response)
                        {
                            // Paints the mobile toggle from the loaded flag: true gives red and
                            // End, false gives gray and Start.
                            if (_viewModel.SendMobileNotification)
                            {
                                stack_SendMobileNotification.BackgroundColor = Statics.WelvetoRed;
                                frame_SendMobileNotification.HorizontalOptions = LayoutOptions.End;
                            }
                            else
                            {
                                stack_SendMobileNotification.BackgroundColor = Statics.WelvetoGray;
                                frame_SendMobileNotification.HorizontalOptions = LayoutOptions.Start;
                            }
                            // Paints the email toggle with the same rule as the mobile one.
                            if (_viewModel.SendEmailNotification)
                            {
                                stack_SendEmailNotification.BackgroundColor = Statics.WelvetoRed;
                                frame_SendEmailNotification.HorizontalOptions = LayoutOptions.End;
                            }
                            else
                            {
                                stack_SendEmailNotification.BackgroundColor = Statics.WelvetoGray;
                                frame_SendEmailNotification.HorizontalOptions = LayoutOptions.Start;
                            }
                        }
                    }
                });
            });
        }
    }
}
