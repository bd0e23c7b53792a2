/*
 * Hosts a horizontal application timeline that shows one ApplicationStageHeaderPartialView inside
 * stack_Container. A parent sets the properties below and then calls OnAppearing, which rebuilds
 * the child from all of them and starts the child's loading. Two MessagingCenter handlers,
 * registered in the constructor, can also rebuild the child after a stage message or a profile
 * approval. Each handler copies only ApplicationId, ApplicationStageCategory and JourneyType. Each
 * handler removes itself after its first delivery, so it runs at most once per view instance.
 */
using ApplicantApp.Pages.ApplicationProcess;
using ApplicantApp.Pages.ApplicationProcess.Partials;
using ApplicantApp.Pages.Profile;
using ApplicantApp.ViewModels.ApplicationProcess;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationHorizontalTimelineView : ContentView
	{
        /// <summary>
        /// Created with the view and used as its BindingContext, but the code-behind reads no state
        /// from it.
        /// </summary>
        private ApplicationHorizontalTimelineViewViewModel _viewModel = new ApplicationHorizontalTimelineViewViewModel();
        public ApplicationHorizontalTimelineView ()
		{
			InitializeComponent ();

            BindingContext = _viewModel;

            // Reacts only when the sender is a StageMessagePartialView, and registers this view as
            // the subscriber so the Unsubscribe below removes this exact registration.
            MessagingCenter.Subscribe<StageMessagePartialView>(this, "TimelineToNextStepMessage", async (obj) =>
            {
                // Clearing first keeps one stage header in the container, so a rebuild replaces
                // the old header instead of stacking a second one.
                stack_Container.Children.Clear();

                // The lambda reads the properties when the message arrives, not when it
                // subscribes, so the header gets the current values. The header does not receive
                // UserNeedAction, ApplicationPreviousStageCategory, IsReadOnly or
                // TimelineDefinitionResult here.
                var continueToNextStage = new ApplicationStageHeaderPartialView
                {
                    ApplicationId = this.ApplicationId,
                    ApplicationStageCategory = this.ApplicationStageCategory,
                    JourneyType = this.JourneyType
                };
                stack_Container.Children.Add(continueToNextStage);

                // The partial view is not a page, so its loading entry point is called by hand
                // once it is in the container.
                continueToNextStage.OnAppearing();
                // Unsubscribing makes this a one-shot handler, so later TimelineToNextStepMessage
                // sends are ignored by this instance.
                MessagingCenter.Unsubscribe<StageMessagePartialView>(this, "TimelineToNextStepMessage");
            });

            // Rebuilds after profile approval, keeping the journey type like the handler above.
            MessagingCenter.Subscribe<ProfileUpdatePage>(this, "TimelineFromApproveProfile", async (obj) =>
            {
                // Uses the same replace-in-place step as the stage handler, so the container never
                // holds more than one header.
                stack_Container.Children.Clear();

                var continueToNextStage = new ApplicationStageHeaderPartialView
                {
                    ApplicationId = this.ApplicationId,
                    ApplicationStageCategory = this.ApplicationStageCategory,
                    JourneyType = this.JourneyType
                };
                stack_Container.Children.Add(continueToNextStage);

                continueToNextStage.OnAppearing();
                // This handler is also one-shot, so only the first approval message rebuilds this
                // view.
                MessagingCenter.Unsubscribe<ProfileUpdatePage>(this, "TimelineFromApproveProfile");
            });
        }

        /// <summary>
        /// The hosting page must call this after setting the properties, because property changes
        /// alone never trigger BuildUI.
        /// </summary>
        public void OnAppearing()
        {
            BuildUI();
        }

        /// <summary>
        /// Unlike the message handlers, this passes every stored property to the new header,
        /// including read-only mode and the timeline definition result.
        /// </summary>
        public void BuildUI()
        {
            stack_Container.Children.Clear();

            var stageView = new ApplicationStageHeaderPartialView
            {
                ApplicationId = this.ApplicationId,
                ApplicationStageCategory = this.ApplicationStageCategory,
                UserNeedAction = this.UserNeedAction,
                ApplicationPreviousStageCategory = this.ApplicationPreviousStageCategory,
                JourneyType = this.JourneyType,
                IsReadOnly = this.IsReadOnly,
                TimelineDefinitionResult = this.TimelineDefinitionResult
            };
            stack_Container.Children.Add(stageView);

            // Starts the header's own loading after it joins the container, in the same order the
            // message handlers use.
            stageView.OnAppearing();
        }

        /// <summary>
        /// Stays Guid.Empty until the host assigns an id, and the header gets whatever value is
        /// stored here when it is built.
        /// </summary>
        private Guid applicationId = Guid.Empty;
        public Guid ApplicationId
        {
            set
            {
                // Because of this equality check, assigning the same value again raises no
                // PropertyChanged.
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

        private Constants.ApplicationStageCategories applicationStageCategory;
        public Constants.ApplicationStageCategories ApplicationStageCategory //applikasyonun stage kategorisi
        {
            set
            {
                if (applicationStageCategory != value)
                {
                    applicationStageCategory = value;

                    OnPropertyChanged("ApplicationStageCategory");
                }
            }

            get
            {
                return applicationStageCategory;
            }
        }

        private Boolean userNeedAction = false;
        public Boolean UserNeedAction
        {
            set
            {
                if (userNeedAction != value)
                {
                    userNeedAction = value;
                    OnPropertyChanged("UserNeedAction");
                }

            }
            get
            {
                return userNeedAction;
            }
        }

        /// <summary>
        /// Only BuildUI passes this value to the header.
        /// </summary>
        private Constants.ApplicationStageCategories applicationPreviousStageCategory;
        public Constants.ApplicationStageCategories ApplicationPreviousStageCategory
        {
            set
            {
                if (applicationPreviousStageCategory != value)
                {
                    applicationPreviousStageCategory = value;

                    OnPropertyChanged("ApplicationPreviousStageCategory");
                }
            }

            get
            {
                return applicationPreviousStageCategory;
            }
        }

        /// <summary>
        /// Defaults to 0, and every header this view builds gets this value, including headers
        /// built by both message handlers.
        /// </summary>
        private int journeyType = 0;
        public int JourneyType
        {
            set
            {
                if (journeyType != value)
                {
                    journeyType = value;

                    OnPropertyChanged("JourneyType");
                }
            }

            get
            {
                return journeyType;
            }
        }

        /// <summary>
        /// Defaults to false, and only BuildUI passes it to the header.
        /// </summary>
        private Boolean isReadOnly = false;
        public Boolean IsReadOnly
        {
            set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;

                    OnPropertyChanged("IsReadOnly");
                }
            }

            get
            {
                return isReadOnly;
            }
        }

        /// <summary>
        /// Defaults to 0, and unlike JourneyType it reaches the header only through BuildUI.
        /// </summary>
        private int timelineDefinitionResult = 0;
        public int TimelineDefinitionResult
        {
            set
            {
                if (timelineDefinitionResult != value)
                {
                    timelineDefinitionResult = value;

                    OnPropertyChanged("TimelineDefinitionResult");
                }
            }

            get
            {
                return timelineDefinitionResult;
            }
        }
    }
}
