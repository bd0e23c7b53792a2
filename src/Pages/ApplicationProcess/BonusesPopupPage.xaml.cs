/*
 * Shows a popup of four bonus formulas built from PremiumSalary, and closes when the top area is
 * tapped. The labels are filled in OnAppearing, so PremiumSalary must be set before the page is
 * shown. Later changes raise a property change but leave the labels as they are.
 */
namespace ApplicantApp.Pages.ApplicationProcess {
    public partial class BonusesPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage {
        private decimal premiumSalary;
        
        public BonusesPopupPage() {
            this.InitializeComponent();
            global::Xamarin.Forms.TapGestureRecognizer tapGestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
            // Sends "IsPagePopuped" before starting the animated pop; OnDisappearing sends it
            // again as the page goes away.
            tapGestureRecognizer.Tapped += new global::System.EventHandler((object sender, global::System.EventArgs e) => {
                global::Xamarin.Forms.MessagingCenter.Send(this, "IsPagePopuped");
                global::Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(this.Navigation, true);
            });
            this.stack_TopBack.GestureRecognizers.Add(tapGestureRecognizer);
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
            
            // "##,#" rounds to whole units and groups thousands, so 12345.6 gives "12,346" in an
            // invariant culture. The separator follows the current culture, and 0 gives no digits.
            this.lbl_Bonus1.Text = this.PremiumSalary.ToString("##,#") + " TL / 30 x (01 Ocak – 30 Ocak döneminde çalışılan gün sayısı)";
            this.lbl_Bonus2.Text = this.PremiumSalary.ToString("##,#") + " TL / 150 x (31 Ocak – 30 Haziran döneminde çalışılan gün sayısı)";
            this.lbl_Bonus3.Text = this.PremiumSalary.ToString("##,#") + " TL / 90 x (01 Temmuz – 30 Eylül döneminde çalışılan gün sayısı)";
            this.lbl_Bonus4.Text = this.PremiumSalary.ToString("##,#") + " TL / 90 x (01 Ekim – 30 Aralık döneminde çalışılan gün sayısı)";
        }
        
        protected override void OnDisappearing() {
            base.OnDisappearing();
            global::Xamarin.Forms.MessagingCenter.Send(this, "IsPagePopuped");
        }

        public decimal PremiumSalary {
            get {
                return this.premiumSalary;
            }
            set {
                // Decimal equality ignores scale, so changing 1.0 to 1.00 raises no notification.
                if ((object.Equals(this.premiumSalary, value) == false)) {
                    this.premiumSalary = value;
                    this.OnPropertyChanged("PremiumSalary");
                }
            }
        }
    }
}
