/*
 * Shows one job application as a header with the job's details and a timeline that can be drawn
 * horizontally or vertically, with one layout visible at a time. The public properties are read
 * only when the UI is built, so they need to be set before the page first appears; later changes
 * raise PropertyChanged but do not rebuild anything. On the first OnAppearing, BuildUI copies them
 * into the header template and into newly created timeline views, then marks the view model as
 * loaded so later appearances skip the rebuild. Tap handlers switch the timeline layout, open a
 * settings popup for the application and close the modal page, and scrolling shows the job name in
 * the title.
 */
using System;
using ApplicantApp.Constants;
using ApplicantApp.Pages.ApplicationProcess.Partials;
using ApplicantApp.ViewModels.ApplicationProcess;
using FFImageLoading.Svg.Forms;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationContainerPage : ContentPage
    {
        #region Properties.

        private int _journeyType;
        /// <summary>
        /// Like every property in this region, the setter returns early when the value is
        /// unchanged, so PropertyChanged fires only on a real change.
        /// </summary>
        public int JourneyType
        {
            set
            {
                if (_journeyType == value) return;
                _journeyType = value;
                OnPropertyChanged();
            }
            get => _journeyType;
        }

        private Guid _jobId;
        public Guid JobId
        {
            set
            {
                if (_jobId == value) return;
                _jobId = value;
                OnPropertyChanged();
            }
            get => _jobId;
        }

        private Guid _jobAdId;
        public Guid JobAdId
        {
            set
            {
                if (_jobAdId == value) return;
                _jobAdId = value;
                OnPropertyChanged();
            }
            get => _jobAdId;
        }

        private Guid _applicationId;
        public Guid ApplicationId
        {
            set
            {
                if (_applicationId == value) return;
                _applicationId = value;
                OnPropertyChanged();
            }
            get => _applicationId;
        }

        private string _jobName;
        public string JobName
        {
            set
            {
                // Ordinal comparison treats null and null as equal, and differently cased text as
                // different, so a case-only change still raises PropertyChanged.
                if (String.Equals(_jobName, value, StringComparison.Ordinal)) return;
                _jobName = value;
                OnPropertyChanged();
            }
            get => _jobName;
        }

        private string _processText;
        public string ProcessText
        {
            set
            {
                if (String.Equals(_processText, value, StringComparison.Ordinal)) return;
                _processText = value;
                OnPropertyChanged();
            }
            get => _processText;
        }

        private string _jobSubDefinition;
        public string JobSubDefinition
        {
            set
            {
                if (String.Equals(_jobSubDefinition, value, StringComparison.Ordinal)) return;
                _jobSubDefinition = value;
                OnPropertyChanged();
            }
            get => _jobSubDefinition;
        }

        private bool _isPrestigeJob;
        public bool IsPrestigeJob
        {
            set
            {
                if (_isPrestigeJob == value) return;
                _isPrestigeJob = value;
                OnPropertyChanged();
            }
            get => _isPrestigeJob;
        }

        private ApplicationStageCategories _applicationStageCategory;
        /// <summary>
        /// Undefined or Application here hides the timeline switch in PrepareHeader, and the value
        /// is handed on to the horizontal timeline.
        /// </summary>
        public ApplicationStageCategories ApplicationStageCategory
        {
            set
            {
                if (_applicationStageCategory == value) return;
                _applicationStageCategory = value;
                OnPropertyChanged();
            }
            get => _applicationStageCategory;
        }

        private bool _userNeedAction;
        /// <summary>
        /// Gets or sets a value indicating whether this user needs action.
        /// If true that mean user status "Your Action Required".
        /// Else etc "Ready to Start".
        /// </summary>
        /// <value><c>true</c> if user need action; otherwise, <c>false</c>.</value>
        public bool UserNeedAction
        {
            set
            {
                if (_userNeedAction == value) return;
                _userNeedAction = value;
                OnPropertyChanged();
            }
            get => _userNeedAction;
        }

        private ApplicationStageCategories _applicationPreviousStageCategory;
        /// <summary>
        /// Only for LegalEntity type, to find out ApplicationFinalization passed or not.
        /// </summary>
        public ApplicationStageCategories ApplicationPreviousStageCategory
        {
            set
            {
                if (_applicationPreviousStageCategory == value) return;
                _applicationPreviousStageCategory = value;
                OnPropertyChanged();
            }
            get => _applicationPreviousStageCategory;
        }

        private bool _isReadOnly;
        public bool IsReadOnly
        {
            set
            {
                if (_isReadOnly == value) return;
                _isReadOnly = value;
                OnPropertyChanged();
            }
            get => _isReadOnly;
        }

        private bool _isJobAdActive;
        /// <summary>
        /// When true, PrepareHeader appends ": " to JobSubDefinition before handing it to the
        /// header.
        /// </summary>
        public bool IsJobAdActive
        {
            set
            {
                if (_isJobAdActive == value) return;
                _isJobAdActive = value;
                OnPropertyChanged();
            }
            get => _isJobAdActive;
        }

        private int _timelineDefinitionResult;
        /// <summary>
        /// Passed only to the horizontal timeline view.
        /// </summary>
        public int TimelineDefinitionResult
        {
            set
            {
                if (_timelineDefinitionResult == value) return;
                _timelineDefinitionResult = value;
                OnPropertyChanged();
            }
            get => _timelineDefinitionResult;
        }

        private bool _isPassedApplication;
        /// <summary>
        /// Matters only while the stage is Undefined or Application: if it is false, the settings
        /// button is shown.
        /// </summary>
        public bool IsPassedApplication
        {
            set
            {
                if (_isPassedApplication == value) return;
                _isPassedApplication = value;
                OnPropertyChanged();
            }
            get => _isPassedApplication;
        }
        #endregion

        /// <summary>
        /// Serves as the binding context; its IsLoaded flag limits BuildUI to one run, and
        /// TimelineType records the layout now chosen.
        /// </summary>
        ApplicationContainerPageViewModel _viewModel = new ApplicationContainerPageViewModel();

        public ApplicationContainerPage()
        {
            InitializeComponent();

            BindingContext = _viewModel;

            #region Events

            var timelineTypeChangeTapGesture = new TapGestureRecognizer();
            // Flips TimelineType and then shows the matching stack. For example, Horizontal
            // becomes Vertical: the icon changes to the horizontal image, which offers the switch
            // back, and only the vertical stack stays visible.
            timelineTypeChangeTapGesture.Tapped += (sender, e) =>
            {
                // Update-Manage Selected Value without apply Binding.
                _viewModel.TimelineType = _viewModel.TimelineType == TimelineTypes.Horizontal
                    ? TimelineTypes.Vertical
                    : TimelineTypes.Horizontal;

                if (_viewModel.TimelineType == TimelineTypes.Horizontal)
                {
                    cimg_TimelineSwitch.Source = SvgImageSource.FromFile("ic_vertical_timeline_red.svg");
                    stack_HorizontalTimeline.IsVisible = true;
                    stack_VerticalTimeline.IsVisible = false;
                }
                else if (_viewModel.TimelineType == TimelineTypes.Vertical)
                {
                    cimg_TimelineSwitch.Source = SvgImageSource.FromFile("ic_horizontal_timeline_red.svg");
                    stack_HorizontalTimeline.IsVisible = false;
                    stack_VerticalTimeline.IsVisible = true;
                }
            };
            cimg_TimelineSwitch.GestureRecognizers.Add(timelineTypeChangeTapGesture);

            var showApplicationSettingsPopupTapGesture = new TapGestureRecognizer();
            showApplicationSettingsPopupTapGesture.Tapped += async (sender, e) =>
            {
                // The popup receives the ApplicationId value current at tap time, not a value
                // captured when the handler was built.
                await Navigation.PushPopupAsync(new ApplicationSettingsPopupPage
                {
                    ApplicationId = ApplicationId
                });
            };
            cimg_ApplicationSettings.GestureRecognizers.Add(showApplicationSettingsPopupTapGesture);

            var backCarouselPageBackImageTapGesture = new TapGestureRecognizer();
            backCarouselPageBackImageTapGesture.Tapped += (sender, e) =>
            {
                // Removes the top modal page from the navigation stack.
                Navigation.PopModalAsync();
            };
            stack_TopBack.GestureRecognizers.Add(backCarouselPageBackImageTapGesture);

            scroll_Container.Scrolled += async (sender, e) =>
            {
                // With ScrollY at 80 the title shows JobName; at 30 it is cleared, so the name
                // appears only once the header has scrolled away.
                if (e.ScrollY > 50)
                {
                    lbl_PageTitle.Text = JobName;
                }
                else
                {
                    lbl_PageTitle.Text = string.Empty;
                }
            };
            #endregion
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Without this guard, every return to the page would rebuild both timelines and run
            // their loading again.
            if (!_viewModel.IsLoaded)
            {
                BuildUI();
                _viewModel.IsLoaded = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Sends with this page as the sender and no payload, each time the page disappears, to
            // any subscriber of this message name.
            MessagingCenter.Send(this, "IsPagePopuped");
        }

        void BuildUI()
        {
            PrepareHeader();

            // The view model gets the name here, and the title is cleared so it stays empty until
            // the scroll handler fills it.
            _viewModel.JobName = JobName;
            lbl_PageTitle.Text = "";

            // Add HorizontalTimeline View.
            stack_HorizontalTimeline.Children.Clear();
            // Only the horizontal view receives the stage, action and read-only details; the
            // vertical view gets just ApplicationId.
            var horizontalView = new ApplicationHorizontalTimelineView
            {
                ApplicationId = ApplicationId,
                ApplicationStageCategory = ApplicationStageCategory,
                UserNeedAction = UserNeedAction,
                ApplicationPreviousStageCategory = ApplicationPreviousStageCategory,
                JourneyType = JourneyType,
                IsReadOnly = IsReadOnly,
                TimelineDefinitionResult = TimelineDefinitionResult
            };
            stack_HorizontalTimeline.Children.Add(horizontalView);
            // Its OnAppearing is called directly, right after it is added, so it loads at the same
            // time as the page.
            horizontalView.OnAppearing();
            stack_HorizontalTimeline.IsVisible = true;

            // Add VerticalTimeline View.
            stack_VerticalTimeline.Children.Clear();
            var verticalView = new ApplicationVerticalTimelineView
            {
                ApplicationId = ApplicationId
            };
            stack_VerticalTimeline.Children.Add(verticalView);
            // The vertical view's loading is queued on the main thread and not awaited, so BuildUI
            // returns before it finishes.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await verticalView.OnAppearing();
            });
            // The horizontal layout is the first one shown, and the vertical one stays hidden
            // until the switch is tapped.
            stack_VerticalTimeline.IsVisible = false;
        }

        void PrepareHeader()
        {
            // Header.
            template_JobInfo.JobId = JobId;
            template_JobInfo.JobAdId = JobAdId;
            template_JobInfo.JobName = JobName;
            // For example, "Sales" becomes "Sales: " when the ad is active, and stays "Sales"
            // otherwise.
            template_JobInfo.JobSubDefinition = IsJobAdActive ? JobSubDefinition + ": " : JobSubDefinition;
            template_JobInfo.IsPrestigeJob = IsPrestigeJob;
            template_JobInfo.IsJobAdActive = IsJobAdActive;

            // An Undefined or Application stage hides the layout switch; the settings button is
            // shown only if the application has not passed.
            if (ApplicationStageCategory == ApplicationStageCategories.Undefined || ApplicationStageCategory == ApplicationStageCategories.Application)
            {
                // Hide TimelineSwitch, Application not started.
                cimg_TimelineSwitch.IsVisible = false;

                if (IsPassedApplication == false)
                {
                    // Show Edit Application button.
                    cimg_ApplicationSettings.IsVisible = true;
                }
            }
            else
            {
                // Any later stage shows the layout switch and always hides the settings button.
                cimg_TimelineSwitch.IsVisible = true;

                cimg_ApplicationSettings.IsVisible = false;
            }
        }
    }
}
