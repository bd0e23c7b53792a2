/*
 * Shows a modal page where the user turns mobile notifications on or off. The constructor binds
 * one view model and wires the tap handlers. Close and cancel share a recognizer that pops the
 * modal. The switch flips SendMobileNotification and restyles the toggle locally. Save sends the
 * status through the view model's Run and closes only on success. Each time the page appears,
 * BuildUI loads the current status and paints the toggle to match.
 */
using System;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;
namespace ApplicantApp.Pages.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationStatusPage : ContentPage
    {
        /// <summary>
        /// This one instance is the binding context and also the state that the tap handlers and
        /// BuildUI read and write.
        /// </summary>
        NotificationStatusPageViewModel _viewModel = new NotificationStatusPageViewModel();

        public NotificationStatusPage()
        {
            InitializeComponent();

            BindingContext = _viewModel;

            //Kapat butonu
            TapGestureRecognizer closeTapped = new TapGestureRecognizer();
            closeTapped.Tapped += (sender, e) =>
            {
                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(closeTapped);

            //Kapat butonu
            stack_Cancel.GestureRecognizers.Add(closeTapped);

            //Bildirim gönder
            TapGestureRecognizer sendNotificationTapped = new TapGestureRecognizer();
            sendNotificationTapped.Tapped += async (sender, e) =>
            {
                // Only the local value changes here, and nothing is sent until save is tapped; red
                // with the knob at the end means on, gray at the start means off.
                _viewModel.SendMobileNotification = !_viewModel.SendMobileNotification;

                if (_viewModel.SendMobileNotification)
                {
                    stack_SendNotification.BackgroundColor = Statics.WelvetoRed;
                    frame_SendNotification.HorizontalOptions = LayoutOptions.End;
                }
                else
                {
                    stack_SendNotification.BackgroundColor = Statics.WelvetoGray;
                    frame_SendNotification.HorizontalOptions = LayoutOptions.Start;
                }
            };
            stack_SendNotification.GestureRecognizers.Add(sendNotificationTapped);

            //Kaydet
            TapGestureRecognizer saveTapped = new TapGestureRecognizer();
            saveTapped.Tapped += async (sender, e) =>
            {
                // Taps are ignored while the view model is still marked busy, so saves cannot
                // overlap.
                if (!_viewModel.IsBusy)
                {
                    if (await _viewModel.Run(_viewModel.ChangeApplicantMobileNotificationStatus()))
                    {
                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Save.GestureRecognizers.Add(saveTapped);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await BuildUI();
        }

        public async Task BuildUI()
        {
            await Task.Run(() =>
            {
                // UI changes are posted to the main thread, and Task.Run only queues that post, so
                // awaiting BuildUI does not wait for the status to load.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!_viewModel.IsBusy)
                    {
                        if (await _viewModel.Run(_viewModel.GetApplicantNotificationStatus()))
                        {
                            // Uses the same styling as the switch handler, so the toggle matches
                            // the loaded value.
                            if (_viewModel.SendMobileNotification)
                            {
                                stack_SendNotification.BackgroundColor = Statics.WelvetoRed;
                                frame_SendNotification.HorizontalOptions = LayoutOptions.End;
                            }
                            else
                            {
                                stack_SendNotification.BackgroundColor = Statics.WelvetoGray;
                                frame_SendNotification.HorizontalOptions = LayoutOptions.Start;
                            }
                        }
                    }
                });
            });
        }
    }
}
