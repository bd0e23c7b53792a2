/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from its XAML markup.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    public partial class ApplicationStageHeaderPartialView : ContentView
    {
        public ApplicationStageHeaderPartialView()
        {
            // Builds the XAML-defined children; named elements stay unset until this call runs.
            InitializeComponent();
        }
    }
}
