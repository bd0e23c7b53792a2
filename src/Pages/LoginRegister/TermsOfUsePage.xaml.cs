/*
 * Shows one of three legal texts in a modal page and reports the user's approval to the rest of
 * the app. TermType selects which text: on each appearance the header and web view address are set
 * from it, and the approve tap sends a matching MessagingCenter message before closing the modal.
 * TermType has to be set before the page appears.
 */
using ApplicantApp.Constants;
using ApplicantApp.ViewModels.LoginRegister;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.LoginRegister {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsOfUsePage : ContentPage {
        TermOfUsePageViewModel _viewModel = new TermOfUsePageViewModel();

        public TermsOfUsePage() {
            InitializeComponent();

            var closeGestureRecognizer = new TapGestureRecognizer();
            // Closing sends no message, so subscribers record no approval.
            closeGestureRecognizer.Tapped += (s, e) => {
                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(closeGestureRecognizer);

            var readAndApproveGestureRecognizer = new TapGestureRecognizer();
            // Each term type sends its own message, with this page as sender, before closing. A
            // TermType matching none of the three branches makes the tap do nothing.
            readAndApproveGestureRecognizer.Tapped += (s, e) => {
                if (TermType == TermTypes.TermsOfUse) {
                    MessagingCenter.Send(this, "ApproveTerms");
                    Navigation.PopModalAsync();
                }
                else if (TermType == TermTypes.PersonelDataProtect) {
                    MessagingCenter.Send(this, "ApprovePersonelDataProtect");
                    Navigation.PopModalAsync();
                }
                else if (TermType == TermTypes.ECOCDF) {
                    MessagingCenter.Send(this, "ECOCDF");
                    Navigation.PopModalAsync();
                }
            };
            stack_ReadAndApprove.GestureRecognizers.Add(readAndApproveGestureRecognizer);
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            // Built here rather than in the constructor, so a TermType assigned after construction
            // but before showing still picks the header and URL.
            BuildUI();
        }

        void BuildUI() {
            // The web view address is Statics.WEBURL plus a fixed path for each type; unmatched
            // types leave the header and source unchanged.
            if (TermType == TermTypes.TermsOfUse) {
                Header_Text.Text = "Welveto Kariyer Kullanım ve Gizlilik Koşulları";
                wv_html.Source = Statics.WEBURL + "/landingpage/PrivacyPolicy";
            }
            else if (TermType == TermTypes.PersonelDataProtect) {
                Header_Text.Text = "Kişisel Verilerin Korunması Hakkında Bilgilendirme Ve Beyan Formu";
                wv_html.Source = Statics.WEBURL + "/landingpage/kvkk";
            }
            else if (TermType == TermTypes.ECOCDF) {
                Header_Text.Text = "Açık Rıza Beyan Formu";
                wv_html.Source = Statics.WEBURL + "/landingpage/ECOCDF";
            }
        }

        public TermTypes TermType {
            get => _termType;
            set {
                // Skips the change notification when the value is unchanged.
                if (_termType == value)
                    return;
                _termType = value;
                OnPropertyChanged();
            }
        }

        TermTypes _termType;
    }
}
