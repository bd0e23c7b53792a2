/*
 * Code-behind of the applications tab: BuildUI loads the current applications into one bindable
 * stack and, if the past ones were loaded before, reloads those into a second stack. The past list
 * is fetched only after its link is tapped, and a view model flag then keeps it loaded on later
 * refreshes. A tapped row opens ApplicationContainerPage modally with the row's data, read-only
 * when the row belongs to the past list. IsPagePopuped keeps further taps from opening another
 * page until that page sends its closing message or the tab shows again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Pages.ApplicationProcess;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels.Application;
using ApplicantApp.ViewModels.Master;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Master
{
    /// <summary>
    /// The applicant's applications: the current ones, and the past ones once asked for. A row
    /// opens the application's page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationsTabView : ContentView
    {
        #region Fields

        private bool _isPagePopuped;

        private readonly ApplicationsTabViewViewModel _viewModel = new ApplicationsTabViewViewModel();

        /// <summary>
        /// Holds the loaded past rows; a tapped item is looked up here to decide whether it opens
        /// read-only.
        /// </summary>
        private List<AppliedJobItemModel> _passedAppliedJobs;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Blocks a second page from opening on repeated taps, until the opened page closes or
        /// this view shows again.
        /// </summary>
        public bool IsPagePopuped
        {
            get { return _isPagePopuped; }
            set
            {
                // Setting the same value raises no change notification.
                if (_isPagePopuped == value)
                    return;
                _isPagePopuped = value;
                OnPropertyChanged(nameof(IsPagePopuped));
            }
        }

        #endregion Properties

        #region Ctor

        public ApplicationsTabView()
        {
            InitializeComponent();

            BindingContext = _viewModel;

            var showPassedTap = new TapGestureRecognizer();
            showPassedTap.Tapped += async (sender, e) => await LoadPassedAppliedJobs();
            lbl_ShowPassedApplications.GestureRecognizers.Add(showPassedTap);

            // The container page sends this message when it closes, which re-enables row taps.
            MessagingCenter.Subscribe<ApplicationContainerPage>(this, "IsPagePopuped", (obj) =>
            {
                IsPagePopuped = false;
            });
        }

        #endregion Ctor

        #region Methods

        /// <summary>
        /// Called when the tab shows and when the page comes back from a page this view opened.
        /// </summary>
        public void OnAppearingView()
        {
            IsPagePopuped = false;
            BuildUI();
        }

        private void BuildUI()
        {
            lbl_PageTitle.Text = AppResources.Applications;
            // The loads run in a lambda queued on the main thread, so item sources and label
            // visibility are set there; OnAppearingView returns before they finish.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var result = await _viewModel.Run(_viewModel.GetAppliedJobs());
                // When result is null, the current list and the empty-list label keep whatever
                // they showed before.
                if (result != null)
                {
                    BindableLayout.SetItemsSource(stack_AppliedJobs, result.AppliedJobs);
                    lbl_NoApplication.IsVisible = !result.AppliedJobs.Any();
                }

                // Past applications, once shown, are refreshed with the current ones.
                if (_viewModel.IsPassedAppliedJobLoaded)
                    await LoadPassedAppliedJobs();
            });
        }

        private async Task LoadPassedAppliedJobs()
        {
            var result = await _viewModel.Run(_viewModel.GetPassedAppliedJobs());
            // On a null result the link stays visible, so the user can tap it again.
            if (result != null)
            {
                _passedAppliedJobs = result.PassedAppliedJobs;
                BindableLayout.SetItemsSource(stack_PassedAppliedJobs, _passedAppliedJobs);
                // The link is hidden once the past list is shown.
                lbl_ShowPassedApplications.IsVisible = false;
                _viewModel.IsPassedAppliedJobLoaded = true;
            }
        }

        private void AppliedJob_Tapped(object sender, EventArgs e)
        {
            // Taps are ignored while a page is open, or when the row's binding context is not an
            // AppliedJobItemModel.
            if (IsPagePopuped || !((sender as BindableObject)?.BindingContext is AppliedJobItemModel item))
                return;

            IsPagePopuped = true;

            // A past application opens read-only.
            var isPassed = _passedAppliedJobs?.Contains(item) == true;
            // The push is not awaited; the flag set above is what holds off further taps in the
            // meantime.
            Navigation.PushModalAsync(new ApplicationContainerPage
            {
                JobId = item.JobId,
                JobAdId = item.JobAdId,
                JobName = item.JobName,
                ProcessText = item.ProcessText,
                ApplicationId = item.ApplicationId,
                ApplicationStageCategory = item.ApplicationStageCategory,
                UserNeedAction = item.UserNeedAction,
                ApplicationPreviousStageCategory = item.ApplicationPreviousStageCategory,
                JobSubDefinition = item.JobSubDefinition,
                IsPrestigeJob = item.IsPrestige,
                IsJobAdActive = item.IsJobAdActive,
                TimelineDefinitionResult = item.TimelineDefinitionResult,
                JourneyType = item.JourneyType,
                IsReadOnly = isPassed,
                IsPassedApplication = isPassed
            });
        }

        #endregion Methods
    }
}
