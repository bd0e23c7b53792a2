using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using ApplicantApp.Pages.LoginRegister;
using ApplicantApp.Resources;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Guards against double taps pushing the same page twice; set before each push and cleared
        /// when this page reappears.
        /// </summary>
        bool isPagePopuped;
        public bool IsPagePopuped { get { return isPagePopuped; } set { if (isPagePopuped == value) return; isPagePopuped = value; OnPropertyChanged(); } }


        public MainPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Empty title keeps the back button on pushed pages free of text.
            NavigationPage.SetBackButtonTitle(this, "");

            #region DiscoverWelveto

            var discoverTap = new TapGestureRecognizer();
            discoverTap.Tapped += (s, e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    Navigation.PushAsync(new Pages.DiscoverPage
                    {
                        Title = AppResources.DiscoverWelveto
                    });
                }
            };

            lblDiscover.GestureRecognizers.Add(discoverTap);

            #endregion

            #region Giris Yap

            var signInTap = new TapGestureRecognizer();
            signInTap.Tapped += (s, e) =>
            {
                if (App.AccessToken != null)
                {
                    // Fast path skips the login page only when the saved token outlives now by
                    // more than six hours; a token expiring sooner, or none at all, falls through
                    // to the login push below.
                    if (App.AccessToken.ExpireDate > DateTime.Now.AddHours(6))
                    {
                        // Replacing MainPage discards this page's navigation stack, so the tabs
                        // cannot be backed out to the welcome screen.
                        Application.Current.MainPage = new NavigationPage(new ApplicantApp.Pages.Master.MasterTabbedPage())
                        {
                            Title = "",
                            BarTextColor = Color.White,
                            BarBackgroundColor = Statics.WelvetoRed
                        };
                        return;
                    }
                }

                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    Navigation.PushAsync(new LoginPage()
                    {
                        Title = AppResources.DoLogin
                    });
                }
            };

            lbl_Login.GestureRecognizers.Add(signInTap);

            #endregion

            #region Betimi OLuþtur Yeni Üye Ol Sayfasýna Gidilcek

            var registerTap = new TapGestureRecognizer();
            registerTap.Tapped += (sender, e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    Navigation.PushAsync(new CreateNewProfilePage() { Title = AppResources.CreateNewProfile });
                }
            };

            lbl_Register.GestureRecognizers.Add(registerTap);

            #endregion

            // Lets the discover page clear the guard directly, since a return from it may not
            // raise OnAppearing here.
            MessagingCenter.Subscribe<Pages.DiscoverPage>(this, "IsPagePopuped", (obj) =>
            {
                IsPagePopuped = false;
            });
        }


        protected override async void OnAppearing()
        {
            // Clearing on every appearance re-enables all three buttons after any pushed page is
            // popped.
            IsPagePopuped = false;
        }
    }
}
