/*
 * Sets up a modal Xamarin.Forms page whose tappable views either close it or open external web
 * links. Closing broadcasts "IsPagePopuped" through MessagingCenter, and the page sends it again
 * whenever it disappears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ApplicantApp.Constants;

namespace ApplicantApp.Pages.ApplicationProcess
{
    public partial class HealthSystemDetailsPage : ContentPage
    {
      
        public HealthSystemDetailsPage()
        {
            // Must run before the gesture wiring below, because it creates the named views that
            // the recognizers attach to.
            InitializeComponent();


            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                // The message goes out before the pop starts, so subscribers hear of the close
                // first.
                MessagingCenter.Send<HealthSystemDetailsPage>(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_TopBack.GestureRecognizers.Add(tapGestureRecognizer);

            var tapGestureRecognizer1 = new TapGestureRecognizer();
            tapGestureRecognizer1.Tapped += (sender, e) =>
            {
                // Opens the link outside the app; the page stays open.
                Device.OpenUri(new Uri(Statics.CORPORATIONLISTURL));
            };
            lbl_OpenCorporationList.GestureRecognizers.Add(tapGestureRecognizer1);

            var tapGestureRecognizer2 = new TapGestureRecognizer();
            tapGestureRecognizer2.Tapped += (sender, e) =>
            {
                Device.OpenUri(new Uri(Statics.AKSANDIKURL));
            };
            lbl_OpenAksandik.GestureRecognizers.Add(tapGestureRecognizer2);
        }

        protected override void OnDisappearing()
        {
            // Fires on every dismissal, so a back tap sends this message a second time.
            MessagingCenter.Send<HealthSystemDetailsPage>(this, "IsPagePopuped");
        }
    }
}
