/*
 * Shows a timeline stage's "move to next step" button, bound to a view model the view creates
 * itself. The parameterized constructor hands the stage, arrow flag and application id to that
 * view model and attaches a tap handler to the button frame. For a CheckAndShare stage, a tap
 * first requires a neighbouring evaluation form to be complete and then opens the profile preview
 * modally. Any other stage asks the view model to advance the timeline and broadcasts a message
 * when that succeeds.
 */
using ApplicantApp.Constants;
using ApplicantApp.Pages.Profile;
using ApplicantApp.Services.ApiModels.Timeline;
using ApplicantApp.ViewModels.ApplicationProcess;

using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StageMessagePartialView : ContentView
    {
        private readonly StageMessagePartialViewViewModel _viewModel = new StageMessagePartialViewViewModel();

        /// <summary>
        /// Sets no BindingContext and adds no tap handler, so bindings have nothing to read.
        /// </summary>
        public StageMessagePartialView()
        {
            InitializeComponent();
        }

        public StageMessagePartialView(
            TimelineDefinitionItemModel timelineDefinition = default,
            Guid? applicationId = default,
            bool showUpArrow = true,
            bool isReadOnly = false)
        {
            InitializeComponent();

            TapGestureRecognizer frameTap = new TapGestureRecognizer();
            frameTap.Tapped += async (sender, e) =>
            {
                // Read-only views ignore taps, as do taps made while the view model reports busy.
                if (!isReadOnly && !_viewModel.IsBusy)
                {
                    if (timelineDefinition != null &&
                    timelineDefinition.CheckAndShare)
                    {
                        // Assumes a fixed layout: up two StackLayout parents, then the first child
                        // of that layout's third child.
                        EvaluationPartialView evaluationView =
                            (((Parent as StackLayout).Parent as StackLayout).Children[2] as StackLayout).Children[0] as EvaluationPartialView;

                        if (!evaluationView.CheckIfFormCompleted())
                        {
                            _viewModel.PageDialog.Alert(
                        new Acr.UserDialogs.AlertConfig
                        {
                            Message = "Önce bu formu tam olarak doldurmalısın",
                            Title = "Uyarı",
                            OkText = "Tamam"
                        });
                            return;
                        }

                        // A missing applicationId is passed on as Guid.Empty.
                        await Navigation.PushModalAsync(
                            new ProfileUpdatePage
                            {
                                CurrentProfileTab = CurrentProfileTabs.PreviewProfile,
                                FromApplicationProcess = true,
                                ApplicationId = applicationId.HasValue ? applicationId.Value : Guid.Empty
                            });
                    }
                    else
                    {
                        bool IsSuccess =
                        await this._viewModel.Run(this._viewModel.SetApplicationTimelineToNextStep());

                        if (IsSuccess)
                        {
                            // Subscribers to this message name with this view type as sender are
                            // notified once the step change succeeds.
                            MessagingCenter.Send(this, "TimelineToNextStepMessage");
                        }
                    }
                }
            };
            frame_MoveNextStep.GestureRecognizers.Add(frameTap);

            // These values are set before BindingContext, so the first binding pass already sees
            // them.
            this._viewModel.TimelineDefinition = timelineDefinition;
            this._viewModel.ShowUpArrow = showUpArrow;
            this._viewModel.ApplicationId = applicationId;
            BindingContext = _viewModel;

            // Uses the same test as the tap handler, so only CheckAndShare stages get the red
            // button with white text and icon.
            if (timelineDefinition != null && timelineDefinition.CheckAndShare)
            {
                stack_MoveNextStep.BackgroundColor = Statics.WelvetoRed;
                lbl_ActionButtonText.TextColor = Color.White;
                img_RightIcon.Source = "hz_right_arrow_white.svg";
            }
        }
    }
}
