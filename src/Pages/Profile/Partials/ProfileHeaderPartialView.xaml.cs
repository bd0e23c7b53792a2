/*
 * Shows a profile header that fetches the applicant's completion ratio in the background and then
 * sizes a two-column progress bar and picks an illustration, while setting a title and subtitle
 * for the current profile tab. The caller should set CurrentProfileTab before calling OnLoad,
 * because the tab is read synchronously during OnLoad and changing it later does not rebuild the
 * text. The network result reaches the UI only through the main-thread callback.
 */
using ApplicantApp.Constants;
using ApplicantApp.ViewModels.Profile;
using FFImageLoading.Svg.Forms;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ApplicantApp.Pages.Profile.Partials
{
    public partial class ProfileHeaderPartialView : ContentView
    {
        /// <summary>
        /// Backing field for CurrentProfileTab; it holds the enum's default (zero) value until the
        /// setter is first given a different value.
        /// </summary>
        CurrentProfileTabs _currentProfileTab;
        /// <summary>
        /// One view model per view instance; it is the binding context, so its Red and Gray
        /// properties are what XAML bindings read.
        /// </summary>
        ProfileHeaderPartialViewViewModel _viewModel
            = new ProfileHeaderPartialViewViewModel();

        public ProfileHeaderPartialView()
        {
            InitializeComponent();
            BindingContext = _viewModel;
        }

        /// <summary>
        /// Entry point for the host page; each call starts a new background fetch and reapplies the
        /// tab text.
        /// </summary>
        public void OnLoad()
        {
            BuildUI();
        }
        void BuildUI()
        {
            // Fire-and-forget: the labels below are set before the fetch finishes, and the callers
            // of OnLoad are not told when it completes.
            Task.Run(async () =>
            {
                var result = await _viewModel.GetApplicantProfilePreview();

                // A false result leaves the bar and the illustration as they were; view changes
                // are marshalled to the main thread because this code runs on a thread-pool
                // thread.
                if (result)
                    Device.BeginInvokeOnMainThread(() =>
                {
                    // Ratios outside 0–100 are clamped by writing the grid columns directly;
                    // in-range values go through the view model instead.
                    if (_viewModel.ApplicantDeficiencyInfo.CompletedRatio > 100)
                    {
                        colum_Red.Width = new GridLength(100, GridUnitType.Star);
                        colum_Gray.Width = new GridLength(0, GridUnitType.Star);
                    }
                    else if (_viewModel.ApplicantDeficiencyInfo.CompletedRatio < 0)
                    {
                        colum_Red.Width = new GridLength(0, GridUnitType.Star);
                        colum_Gray.Width = new GridLength(100, GridUnitType.Star);
                    }
                    else
                    {
                        // Star widths split the row proportionally, so a ratio of 40 gives Red 40*
                        // and Gray 60*, which is 40% of the width for the red column.
                        _viewModel.Red =
                            new GridLength(_viewModel.ApplicantDeficiencyInfo.CompletedRatio, GridUnitType.Star);

                        _viewModel.Gray =
                            new GridLength(100 - _viewModel.ApplicantDeficiencyInfo.CompletedRatio, GridUnitType.Star);
                    }

                    // The ratio is bucketed into five images, for example 10 picks the _25 file,
                    // 50 picks _50 and 99 picks _100.
                    if (_viewModel.ApplicantDeficiencyInfo.CompletedRatio == 0)
                    {
                        cimg_Illustration.Source = SvgImageSource.FromFile("cv_illustration_0.svg");
                    }
                    else if (_viewModel.ApplicantDeficiencyInfo.CompletedRatio >= 1 && _viewModel.ApplicantDeficiencyInfo.CompletedRatio < 33)
                    {
                        cimg_Illustration.Source = SvgImageSource.FromFile("cv_illustration_25.svg");
                    }
                    else if (_viewModel.ApplicantDeficiencyInfo.CompletedRatio >= 33 && _viewModel.ApplicantDeficiencyInfo.CompletedRatio < 66)
                    {
                        cimg_Illustration.Source = SvgImageSource.FromFile("cv_illustration_50.svg");
                    }
                    else if (_viewModel.ApplicantDeficiencyInfo.CompletedRatio >= 66 && _viewModel.ApplicantDeficiencyInfo.CompletedRatio <= 98)
                    {
                        cimg_Illustration.Source = SvgImageSource.FromFile("cv_illustration_75.svg");
                    }
                    else if (_viewModel.ApplicantDeficiencyInfo.CompletedRatio > 98)
                    {
                        cimg_Illustration.Source = SvgImageSource.FromFile("cv_illustration_100.svg");
                    }
                });
            });
            
            // Runs synchronously on the calling thread, so it must be invoked from the UI thread.
            if (CurrentProfileTab == CurrentProfileTabs.Experience)
            {
                lbl_Title.Text =
                    "İş deneyimlerinden söz eder misin?";

                lbl_SubTitle.Text =
                    "İş deneyimlerini paylaşarak, kariyerinle ilgili fikir edinmemizi sağlayabilirsin.";
            }
            else if (CurrentProfileTab == CurrentProfileTabs.Education)
            {
                lbl_Title.Text =
                    "Eğitim bilgilerini bizimle paylaşır mısın?";

                lbl_SubTitle.Text =
                    "Eğitim bilgilerini bizimle paylaşarak, seni daha iyi tanımamızı sağlayabilirsin.";
            }
            else if (CurrentProfileTab == CurrentProfileTabs.Competence)
            {
                lbl_Title.Text =
                    "Yetkinliklerinden söz eder misin?";

                lbl_SubTitle.Text =
                    "Yetkinliklerini paylaşarak, dikkat çekici özelliklerini vurgulayabilirsin.";
            }
            else if (CurrentProfileTab == CurrentProfileTabs.GeneralInfo)
            {
                lbl_Title.Text =
                    "Yalnızca birkaç bilgiye daha ihtiyacımız var.";

                lbl_SubTitle.Text =
                    "Bu kısmı eksiksiz doldurarak, seninle iletişime geçmek istediğimizde sana ulaşmamızı kolaylaştırabilirsin.";
            }
            else if (CurrentProfileTab == CurrentProfileTabs.PreviewProfile)
            {
                lbl_Title.Text =
                    "Son bir kontrol zamanı!";

                lbl_SubTitle.Text =
                    "Profilini tamamladın. Önizleme ile bilgilerinin doğruluğunu kontrol edebilir, yeni bilgiler ekleyebilir veya var olanları düzeltebilirsin.";
            }
        }

        public CurrentProfileTabs CurrentProfileTab
        {
            get => _currentProfileTab;
            set
            {
                // Raises a change notification only when the value actually differs, so assigning
                // the same tab twice notifies nothing.
                if (_currentProfileTab == value) return;
                _currentProfileTab = value;
                OnPropertyChanged("CurrentProfileTab");
            }
        }
    }
}
