/*
 * Popup with application actions. Tapping stack_WithdrawApplication starts closing the popup and
 * asks the view model to withdraw the application named by ApplicationId. On success it replaces
 * the app's main page with the master tabbed page opened on the Applications tab. The code that
 * opens the popup must set ApplicationId before any tap.
 */
using ApplicantApp.ViewModels.ApplicationProcess;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using ApplicantApp.Constants;
using ApplicantApp.Pages.Master;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)] 
    public partial class ApplicationSettingsPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private ApplicationSettingsPopupPageViewModel _viewModel = new ApplicationSettingsPopupPageViewModel();

        public ApplicationSettingsPopupPage()
        {
            InitializeComponent();
            BindingContext = _viewModel;

            #region Stack_Cancel
            var cancelApplicationTap = new TapGestureRecognizer();
            cancelApplicationTap.Tapped += async (sender, e) =>
            {
                // The popup starts closing before the withdrawal request runs.
                Navigation.PopPopupAsync();

                if (await _viewModel.Run(_viewModel.WithdrawApplication(ApplicationId), true))
                {
                    // Replacing MainPage discards the whole navigation stack, and if Run returns
                    // false the current screens are left as they were.
                    Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new MasterTabbedPage(Constants.MasterTabOptions.Applications)) { Title = "", BarTextColor = Color.White, BarBackgroundColor = Statics.WelvetoRed };
                }
            };

            stack_WithdrawApplication.GestureRecognizers.Add(cancelApplicationTap);
            #endregion
        }

        /// <summary>
        /// The tap handler reads this value at tap time, so it stays Guid.Empty unless it was set
        /// before the tap.
        /// </summary>
        private Guid applicationId = Guid.Empty;
        public Guid ApplicationId
        {
            set
            {
                if (applicationId != value)
                {
                    applicationId = value;

                    OnPropertyChanged("ApplicationId");
                }
            }

            get
            {
                return applicationId;
            }
        }
    }
}
