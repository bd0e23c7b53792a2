/*
 * Fills a job-offer view from the view model and switches its labels and panels between daily,
 * monthly and other offer layouts. OnAppearing calls BuildUI, which loads the offer and then runs
 * PrepareUI. PrepareUI sets visibility from the offer data, then calls the Fill methods, and calls
 * FillGrossSalaryText last, so its offer-type rules win. Taps on detail labels and icons open
 * modal or popup pages. The IsPagePopuped flag blocks a second page from opening until one of
 * those page types sends a MessagingCenter message named after the flag.
 */
using ApplicantApp.Helpers;
using ApplicantApp.Services.ApiModels.Job;
using ApplicantApp.ViewModels.ApplicationProcess;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    public partial class OfferPartialView : ContentView
    {
        /// <summary>
        /// One view model, created with the view and used as its BindingContext. Every tap handler
        /// and Fill method reads the offer from it.
        /// </summary>
        private readonly OfferPartialViewViewModel _viewModel = new OfferPartialViewViewModel();
        /// <summary>
        /// Set to true before a detail page is pushed. Set back to false only by the
        /// MessagingCenter subscriptions in the constructor, so two quick taps cannot push two
        /// pages.
        /// </summary>
        private bool _isPagePopuped = false;
        public bool IsPagePopuped
        {
            get => _isPagePopuped;
            set
            {
                // Only a real change raises PropertyChanged, which keeps bindings from getting
                // repeated notifications.
                if (_isPagePopuped == value)
                    return;

                _isPagePopuped = value;
                OnPropertyChanged(nameof(IsPagePopuped));
            }
        }
        /// <summary>
        /// Returns an empty string for null; otherwise it formats with the current culture and
        /// appends " TL". The "#,##" pattern writes no leading zero, so 0.5 becomes ".50".
        /// </summary>
        protected string PriceFormat(decimal? p)
        {
            if (!p.HasValue)
                return "";
            var price = string.Format("{0:#,##.00}", p);
            // The trim only happens when the text after the first comma is exactly "00". With a
            // comma as the decimal separator, 12500.00 becomes "12.500,00" and then "12.500",
            // while 12500.50 stays "12.500,50". With a comma as the thousands separator, the part
            // after the first comma has three digits, so nothing is trimmed.
            if (price.Contains(","))
                if (price.Split(Convert.ToChar(",")).Length > 1)
                    if (price.Split(Convert.ToChar(","))[1] == "00")
                        price = price.Split(Convert.ToChar(","))[0];
            return price + " TL";
        }
        public OfferPartialView()
        {
            InitializeComponent();
            BindingContext = _viewModel;
            // Every handler below sets IsPagePopuped before it awaits the push, so a second tap
            // during the page animation is ignored.
            var tapAnnualGrossSalary = new TapGestureRecognizer();
            tapAnnualGrossSalary.Tapped += async (object sender, EventArgs e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    await Navigation.PushModalAsync(new HealthSystemDetailsPage(), true);
                }
            };
            lbl_OpenHealtSystemDetail.GestureRecognizers.Add(tapAnnualGrossSalary);

            var tapPensionSystem = new TapGestureRecognizer();
            tapPensionSystem.Tapped += async (object sender, EventArgs e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    await Navigation.PushModalAsync(new PensionSystemDetailsPage(), true);
                }
            };
            lbl_OpenPensionSystemDetail.GestureRecognizers.Add(tapPensionSystem);


            var tapOpenBonusses = new TapGestureRecognizer();
            tapOpenBonusses.Tapped += async (object sender, EventArgs e) =>
            {
                // The bonuses popup needs Premium.Value, so taps do nothing when the offer has no
                // premium.
                if (_viewModel.ApplicationJobOffer.Premium.HasValue && !IsPagePopuped)
                {
                    IsPagePopuped = true;
                    await Navigation.PushPopupAsync(new BonusesPopupPage() { PremiumSalary = _viewModel.ApplicationJobOffer.Premium.Value }, true);
                }
            };
            cimg_OpenBonussesPage.GestureRecognizers.Add(tapOpenBonusses);

            var tapOpenMissionLevel = new TapGestureRecognizer();
            tapOpenMissionLevel.Tapped += async (object sender, EventArgs e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    await Navigation.PushPopupAsync(
                        new MissionLevelPopupPage()
                        {
                            Level = _viewModel.ApplicationJobOffer.PositionLevelOrder ?? 1,
                            PositionLevelTree = _viewModel.ApplicationJobOffer.PositionLevelTree
                        }, true);
                }
            };
            cimg_OpenMissionLevelPage.GestureRecognizers.Add(tapOpenMissionLevel);

            var tapPricePremiumDate = new TapGestureRecognizer();
            tapPricePremiumDate.Tapped += (object sender, EventArgs e) =>
            {
                // Tapping the date row focuses the date picker and opens it, which can end in
                // PremiumDateSelected.
                datepkc_Premium.Focus();
            };
            stack_DateOfPremium.GestureRecognizers.Add(tapPricePremiumDate);

            // Each of the four detail page types can clear the flag by sending a message named
            // "IsPagePopuped". Without these subscriptions, every tap after the first would be
            // ignored.
            MessagingCenter.Subscribe<HealthSystemDetailsPage>(this, nameof(IsPagePopuped), (obj) =>
            {
                IsPagePopuped = false;
            });
            MessagingCenter.Subscribe<PensionSystemDetailsPage>(this, nameof(IsPagePopuped), (obj) =>
            {
                IsPagePopuped = false;
            });
            MessagingCenter.Subscribe<BonusesPopupPage>(this, nameof(IsPagePopuped), (obj) =>
            {
                IsPagePopuped = false;
            });
            MessagingCenter.Subscribe<MissionLevelPopupPage>(this, nameof(IsPagePopuped), (obj) =>
            {
                IsPagePopuped = false;
            });
        }
        /// <summary>
        /// Reloads the offer each time it is called, so the labels show the latest server data.
        /// </summary>
        public async Task OnAppearing()
        {
            await BuildUI();
        }
        private async Task BuildUI()
        {
            // Nothing is loaded or filled when the offer was rejected, and the view keeps whatever
            // it showed before.
            if (TimelineDefinitionResult != (int)AppEnums.enTimelineDefinitionResult.OfferRejected)
            {
                // Run returns a success flag. PrepareUI needs ApplicationJobOffer, so it only runs
                // when the fetch succeeds.
                if (await _viewModel.Run(_viewModel.GetApplicationJobOffer(ApplicationId)))
                {
                    PrepareUI();
                }
                // Language compensation is fetched even when the offer fetch failed. Its UI update
                // is dispatched to the main thread.
                if (await _viewModel.Run(_viewModel.GetLanguageJobCompensation()))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        PrepareLangCompensation();
                    });
                }
            }
        }
        /// <summary>
        /// Stores the picked date in the view model before GetBonusAmount runs, so the bonus
        /// request uses the new date. Then it shows the date in short-date form and passes Run's
        /// result to FillPremiumBox.
        /// </summary>
        private async void PremiumDateSelected(object sender, DateChangedEventArgs e)
        {
            var datepicker = sender as DatePicker;
            _viewModel.DateOfPremium = datepicker.Date;
            lbl_DateOfPremium.Text = _viewModel.DateOfPremium.ToShortDateString();
            var premiumPriceResult = await _viewModel.Run(_viewModel.GetBonusAmount());
            FillPremiumBox(premiumPriceResult);
        }
        private void PrepareUI()
        {
            // The greeting uses App.Firstname in lower case with each word capitalised, so "AYŞE"
            // becomes "Ayşe". A null or empty name leaves the greeting starting with ", ".
            lbl_PositionName.Text = _viewModel.ApplicationJobOffer.PositionName;
            lbl_PositionLevel.Text = _viewModel.ApplicationJobOffer.PositionLevel;
            lbl_AllInComeText.Text = _viewModel.ApplicationJobOffer.AllInComeText;
            lbl_TotalRevenueAmount.Text = _viewModel.ApplicationJobOffer.TotalRevenueAmount.HasValue ? PriceFormat(_viewModel.ApplicationJobOffer.TotalRevenueAmount) + " " : "";
            lbl_WorkingModelType.Text = _viewModel.ApplicationJobOffer.WorkingModelType;
            lbl_WeHaveOffer.Text = $"{(!string.IsNullOrEmpty(App.Firstname) ? StringHelper.UppercaseWords(App.Firstname.ToLower()) : string.Empty)}, geleceği birlikte şekillendirmeye bir adım daha yakınız! " +
                "Senin için oluşturduğumuz teklifi incelemeni ve görüşünü bize bildirmeni heyecanla bekliyoruz. Teklif sürecimizden sonra bir aşamamız daha olduğunu hatırlatmak isteriz.";

            // These visibility settings come from the data. FillGrossSalaryText, called last, can
            // override them: daily and monthly offers hide the mission-level icon, and other offer
            // types show both icons even when their values are missing.
            if (_viewModel.ApplicationJobOffer.PositionLevelOrder.HasValue)
            {
                cimg_OpenMissionLevelPage.IsVisible = true;
            }

            if (_viewModel.ApplicationJobOffer.Premium.HasValue)
            {
                datepkc_Premium.IsEnabled = true;
                cimg_OpenBonussesPage.IsVisible = true;
            }

            if (_viewModel.ApplicationJobOffer.HasBES)
            {
                frame_BES.IsVisible = true;
            }
            if (_viewModel.ApplicationJobOffer.Benefits != null && _viewModel.ApplicationJobOffer.Benefits.Count > 0)
            {
                frame_OtherRights.IsVisible = true;
            }
            // The order matters. FillGrossSalaryText runs after FillGrossSalary, so its
            // lbl_AnnualGrossSalary text replaces the one set there in the daily and default
            // branches.
            FillGrossSalary();
            FillPremium();
            FillCashImdentity();
            OtherRightsFormatedStrings();
            FillPerformanceBonusType();
            FillGrossSalaryText();
        }
        private void FillGrossSalaryText()
        {
            // The daily branch reads GrossSalary.Value throughout, so it needs GrossSalary to be
            // set; on null, .Value throws InvalidOperationException.
            if (_viewModel.ApplicationJobOffer.OfferType == (int)AppEnums.enOfferType.OfferTypeDaily) // Günlük
            {
                lbl_PositionLevel.IsVisible = false;
                cimg_OpenMissionLevelPage.IsVisible = false;
                lbl_AllInComeText.IsVisible = true;
                lbl_TotalRevenueAmountText.Text = "Toplam Günlük Brüt Gelir";
                lbl_TotalRevenueAmount.IsVisible = false;

                lbl_AnnualGrossSalaryText.Text = "Günlük Brüt Maaş";
                lbl_AnnualGrossSalary.Text = PriceFormat(_viewModel.ApplicationJobOffer.GrossSalary.Value) ?? "";
                lbl_GrossSalaryAndSalaryCount.IsVisible = false;

                lbl_PremiumText.Text = "Günlük Brüt İkramiye";
                cimg_OpenBonussesPage.IsVisible = false;
                stack_PremiumSalary.IsVisible = false;

                lbl_SalaryInWelvetoText.IsVisible = false;

                lbl_PremiumDescText.Text = "Akbanklılar yılda dört kez ikramiye alır.30 Günlük ücret üzerinden ikramiye dönemi içindeki çalışılan gün sayısı baz alınarak ödenir.";

                frame_DateOfPremium.IsVisible = false;
                stack_PremiumBox.IsVisible = false;


                lbl_LanguageSalaryAndCount.IsVisible = false;


                frame_OfferDetail.IsVisible = true;
                stack_LeaveInformation.IsVisible = true;
                stack_PremiumInformationTable.IsVisible = true;

                // Each FormattedString is created anew, so calling this again replaces the spans
                // instead of adding to them.
                lbl_PremiumFirstStep.FormattedText = new FormattedString();
                lbl_PremiumFirstStep.FormattedText.Spans.Add(new Span { Text = "Günlük" });
                lbl_PremiumFirstStep.FormattedText.Spans.Add(new Span { Text = Environment.NewLine });
                lbl_PremiumFirstStep.FormattedText.Spans.Add(new Span { Text = PriceFormat(_viewModel.ApplicationJobOffer.GrossSalary.Value) });

                lbl_PremiumSecondStep.FormattedText = new FormattedString();
                lbl_PremiumSecondStep.FormattedText.Spans.Add(new Span { Text = "Günlük" });
                lbl_PremiumSecondStep.FormattedText.Spans.Add(new Span { Text = Environment.NewLine });
                // For a daily gross of 250, 250*30 = 7500, and 7500/150 = 50. The same product
                // divided by 90 in the next two steps gives 83.333…, which PriceFormat shows with
                // two decimals.
                lbl_PremiumSecondStep.FormattedText.Spans.Add(new Span { Text = PriceFormat(_viewModel.ApplicationJobOffer.GrossSalary.Value * 30 / 150) });

                lbl_PremiumThirdStep.FormattedText = new FormattedString();
                lbl_PremiumThirdStep.FormattedText.Spans.Add(new Span { Text = "Günlük" });
                lbl_PremiumThirdStep.FormattedText.Spans.Add(new Span { Text = Environment.NewLine });
                lbl_PremiumThirdStep.FormattedText.Spans.Add(new Span { Text = PriceFormat(_viewModel.ApplicationJobOffer.GrossSalary.Value * 30 / 90) });

                lbl_PremiumFourthStep.FormattedText = new FormattedString();
                lbl_PremiumFourthStep.FormattedText.Spans.Add(new Span { Text = "Günlük" });
                lbl_PremiumFourthStep.FormattedText.Spans.Add(new Span { Text = Environment.NewLine });
                lbl_PremiumFourthStep.FormattedText.Spans.Add(new Span { Text = PriceFormat(_viewModel.ApplicationJobOffer.GrossSalary.Value * 30 / 90) });
            }
            else if (_viewModel.ApplicationJobOffer.OfferType == (int)AppEnums.enOfferType.OfferTypeMonthly) // Aylık
            {
                lbl_PositionLevel.IsVisible = false;
                cimg_OpenMissionLevelPage.IsVisible = false;
                lbl_AllInComeText.IsVisible = false;
                lbl_TotalRevenueAmountText.Text = "Toplam Aylık Brüt Gelir";
                lbl_TotalRevenueAmount.IsVisible = true;
                lbl_TotalRevenueAmount.Text = PriceFormat(_viewModel.ApplicationJobOffer.GrossSalary) + " ";
                frame_OfferDetail.IsVisible = false;
                lbl_SalaryInWelvetoText.IsVisible = true;


                stack_LeaveInformation.IsVisible = false;
                stack_PremiumInformationTable.IsVisible = false;
            }
            else
            {
                // Any other offer type gets the annual layout. It shows the mission-level and
                // bonuses icons whatever the data holds, and it sets lbl_AnnualGrossSalary from
                // AnnualGrossSalary with a trailing space.
                lbl_PositionLevel.IsVisible = true;
                cimg_OpenMissionLevelPage.IsVisible = true;
                lbl_AllInComeText.IsVisible = true;
                lbl_TotalRevenueAmountText.Text = "Toplam Yıllık Brüt Gelir";
                lbl_TotalRevenueAmount.IsVisible = true;
                lbl_SalaryInWelvetoText.IsVisible = false;

                lbl_AnnualGrossSalaryText.Text = "Yıllık Brüt Maaş";
                lbl_AnnualGrossSalary.Text = PriceFormat(_viewModel.ApplicationJobOffer.AnnualGrossSalary) + " ";
                lbl_GrossSalaryAndSalaryCount.IsVisible = true;

                lbl_PremiumText.Text = "İkramiyeler";
                cimg_OpenBonussesPage.IsVisible = true;
                stack_PremiumSalary.IsVisible = true;
                lbl_PremiumDescText.Text = "Akbanklılar yılda dört kez ikramiye alır. Aşağıda tahmini işe başlama tarihini girerek bu yıl alacağın brüt ikramiyeleri görebilirsin.";
                frame_DateOfPremium.IsVisible = true;
                stack_PremiumBox.IsVisible = true;


                lbl_LanguageSalaryAndCount.IsVisible = true;

                frame_OfferDetail.IsVisible = true;
                stack_LeaveInformation.IsVisible = true;
                stack_PremiumInformationTable.IsVisible = false;
            }
        }
        /// <summary>
        /// Writes the salary formula only when both the monthly and annual values exist. A gross of
        /// 10000 shows as "Brüt 10.000 TL x 12" when the culture uses a comma decimal separator. If
        /// either value is missing, both labels keep their earlier text.
        /// </summary>
        private void FillGrossSalary()
        {
            if (_viewModel.ApplicationJobOffer.GrossSalary.HasValue)
            {
                if (_viewModel.ApplicationJobOffer.AnnualGrossSalary.HasValue)
                {
                    this.lbl_GrossSalaryAndSalaryCount.Text = "Brüt " + PriceFormat(_viewModel.ApplicationJobOffer.GrossSalary) + " x 12";
                    this.lbl_AnnualGrossSalary.Text = PriceFormat(_viewModel.ApplicationJobOffer.AnnualGrossSalary) ?? "";
                }
            }
        }
        /// <summary>
        /// The same pattern for premiums, with a multiplier of 4. Both Premium and AnnualPremium
        /// must be set, or nothing changes.
        /// </summary>
        private void FillPremium()
        {
            if (_viewModel.ApplicationJobOffer.Premium.HasValue)
            {
                if (_viewModel.ApplicationJobOffer.AnnualPremium.HasValue)
                {
                    this.lbl_PremiumAndSalaryCount.Text = "Brüt " + PriceFormat(_viewModel.ApplicationJobOffer.Premium) + " x 4";
                    this.lbl_AnnualPremium.Text = PriceFormat(_viewModel.ApplicationJobOffer.AnnualPremium) ?? "";
                }
            }
        }
    }
}
