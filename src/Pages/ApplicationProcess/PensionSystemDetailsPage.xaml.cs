using System;
using ApplicantApp.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PensionSystemDetailsPage : ContentPage
    {
        /// <summary>
        /// Tap handlers are wired after InitializeComponent, which creates the named views.
        /// </summary>
        public PensionSystemDetailsPage()
        {
            InitializeComponent();
            
            TapGestureRecognizer tap_Back= new TapGestureRecognizer();
            tap_Back.Tapped += (sender, e) =>
            {
                // Sent before the modal is popped, so subscribers to "IsPagePopuped" learn of the
                // dismissal while this page is still the sender; the pop is not awaited.
                MessagingCenter.Send(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_TopBack.GestureRecognizers.Add(tap_Back);

            // Only the label as a whole is tappable, so a tap anywhere on its text opens
            // Statics.RALNEMEXURL, not just the red span.
            TapGestureRecognizer tap_OpenRalnemex = new TapGestureRecognizer();
            tap_OpenRalnemex.Tapped += (sender, e) =>
            {
                Device.OpenUri(
                    new Uri(
                        Statics.RALNEMEXURL
                    )
                );
            };
            lbl_OpenRalnemex.GestureRecognizers.Add(tap_OpenRalnemex);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Also sent here so listeners learn of the close however the page leaves.
            MessagingCenter.Send(this, "IsPagePopuped");
        }
    }
}
