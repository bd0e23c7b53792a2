/*
 * Xamarin.Forms page whose layout comes from compiled XAML; each instance creates its own view
 * model on construction.
 */
using ApplicantApp.ViewModels.Job;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailSubscriptionPage : ContentPage
    {
        EmailSubscriptionPageViewModel _viewModel = new EmailSubscriptionPageViewModel();

        public EmailSubscriptionPage()
        {
            // Builds the compiled XAML layout; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
