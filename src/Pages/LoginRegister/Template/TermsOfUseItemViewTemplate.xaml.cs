/*
 * A Xamarin.Forms view that displays its InformationText and notifies bindings only when that text
 * actually changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.LoginRegister.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsOfUseItemViewTemplate : ContentView
    {
        private string informationText;

        public string InformationText { get => informationText; set { if (informationText == value) return; informationText = value; OnPropertyChanged(); } }

        public TermsOfUseItemViewTemplate()
        {
            InitializeComponent();
            // Binding the view to itself lets its XAML bindings read InformationText from this
            // instance.
            BindingContext = this;
        }
    }
}
