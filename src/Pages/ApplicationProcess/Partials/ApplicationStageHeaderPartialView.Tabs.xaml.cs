/*
 * Drives the stage tab strip of the application header. Each stage tab can be tapped only when the
 * integer value of ApplicationStageCategory has reached that tab's threshold. A tap sets
 * CurrentStageCategory, rebuilds the view through BuildUI and scrolls the strip to that stage's
 * line. SetFocusedTap scrolls to the selected stage without rebuilding. The other two methods hide
 * the tool-process tab for one journey type and grey out the stages after the reached one when a
 * journey is finished.
 */
using ApplicantApp.Constants;
using Xamarin.Forms;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    public partial class ApplicationStageHeaderPartialView : ContentView
    {
        /// <summary>
        /// Each tab clears its recognizers before adding a new one, so calling this again replaces
        /// the handlers. Without the Clear, a second call would add another recognizer, and one tap
        /// would then run BuildUI and the scroll twice.
        /// </summary>
        private void SetTabsClickEvents()
        {
            stack_Application.GestureRecognizers.Clear();
            var applicationTap = new TapGestureRecognizer();
            applicationTap.Tapped += async (sender, e) =>
            {
                // The thresholds rise by 10 per tab, from 10 for Application to 60 for
                // Preboarding. For example, if ApplicationStageCategory casts to 20, Application
                // and ToolProcess respond to taps, while Interviews (30) and later tabs ignore
                // them.
                if ((int)ApplicationStageCategory < 10)
                    return;
                // While the user has a pending action, tapping the tab of the stage they are on
                // does nothing. Only Application, ToolProcess and Interviews make this check.
                if (UserNeedAction && ApplicationStageCategory == ApplicationStageCategories.Application)
                    return;

                // Stores the chosen stage, redraws through BuildUI, and then animates the strip so
                // this tab's line sits at its start edge.
                CurrentStageCategory = ApplicationStageCategories.Application;
                BuildUI();
                await scroll_Tabs.ScrollToAsync(line_Application, ScrollToPosition.Start, true);
            };
            stack_Application.GestureRecognizers.Add(applicationTap);

            stack_ToolProcess.GestureRecognizers.Clear();
            var toolProcessTap = new TapGestureRecognizer();
            toolProcessTap.Tapped += async (sender, e) =>
            {
                if ((int)ApplicationStageCategory < 20)
                    return;
                if (UserNeedAction && ApplicationStageCategory == ApplicationStageCategories.ToolProcess)
                    return;

                CurrentStageCategory = ApplicationStageCategories.ToolProcess;
                BuildUI();
                await scroll_Tabs.ScrollToAsync(line_ToolProcess, ScrollToPosition.Start, true);
            };
            stack_ToolProcess.GestureRecognizers.Add(toolProcessTap);

            stack_Interviews.GestureRecognizers.Clear();
            var interviewsTap = new TapGestureRecognizer();
            interviewsTap.Tapped += async (sender, e) =>
            {
                if ((int)ApplicationStageCategory < 30)
                    return;
                if (UserNeedAction && ApplicationStageCategory == ApplicationStageCategories.Interviews)
                    return;

                CurrentStageCategory = ApplicationStageCategories.Interviews;
                BuildUI();
                await scroll_Tabs.ScrollToAsync(line_Interviews, ScrollToPosition.Start, true);
            };
            stack_Interviews.GestureRecognizers.Add(interviewsTap);

            stack_Offer.GestureRecognizers.Clear();
            var offerTap = new TapGestureRecognizer();
            offerTap.Tapped += async (sender, e) =>
            {
                // Offer, Evaluation and Preboarding check only the threshold, so they still
                // respond while UserNeedAction is set.
                if ((int)ApplicationStageCategory < 40)
                    return;

                CurrentStageCategory = ApplicationStageCategories.Offer;
                BuildUI();
                await scroll_Tabs.ScrollToAsync(line_Offer, ScrollToPosition.Start, true);
            };
            stack_Offer.GestureRecognizers.Add(offerTap);

            stack_Evaluation.GestureRecognizers.Clear();
            var evaluationTap = new TapGestureRecognizer();
            evaluationTap.Tapped += async (sender, e) =>
            {
                if ((int)ApplicationStageCategory < 50)
                    return;

                CurrentStageCategory = ApplicationStageCategories.Evaluation;
                BuildUI();
                await scroll_Tabs.ScrollToAsync(line_Evaluation, ScrollToPosition.Start, true);
            };
            stack_Evaluation.GestureRecognizers.Add(evaluationTap);

            stack_Preboarding.GestureRecognizers.Clear();
            var preboardingTap = new TapGestureRecognizer();
            preboardingTap.Tapped += async (sender, e) =>
            {
                if ((int)ApplicationStageCategory < 60)
                    return;

                CurrentStageCategory = ApplicationStageCategories.PreBoarding;
                BuildUI();
                await scroll_Tabs.ScrollToAsync(line_Preboarding, ScrollToPosition.Start, true);
            };
            stack_Preboarding.GestureRecognizers.Add(preboardingTap);
        }

        /// <summary>
        /// The scroll calls are not awaited, so this method returns while the animation is still
        /// running. A category with no case leaves the scroll position as it is.
        /// </summary>
        private void SetFocusedTap()
        {
            switch (CurrentStageCategory)
            {
                case ApplicationStageCategories.Application:
                    scroll_Tabs.ScrollToAsync(line_Application, ScrollToPosition.Start, true);
                    break;
                case ApplicationStageCategories.ToolProcess:
                    scroll_Tabs.ScrollToAsync(line_ToolProcess, ScrollToPosition.Start, true);
                    break;
                case ApplicationStageCategories.Interviews:
                    scroll_Tabs.ScrollToAsync(line_Interviews, ScrollToPosition.Start, true);
                    break;
                case ApplicationStageCategories.Offer:
                    scroll_Tabs.ScrollToAsync(line_Offer, ScrollToPosition.Start, true);
                    break;
                case ApplicationStageCategories.Evaluation:
                    scroll_Tabs.ScrollToAsync(line_Evaluation, ScrollToPosition.Start, true);
                    break;
                case ApplicationStageCategories.PreBoarding:
                    scroll_Tabs.ScrollToAsync(line_Preboarding, ScrollToPosition.Start, true);
                    break;
            }
        }

        private void PreapereToolProcessVisibility()
        {
            // JourneyType 1 hides the tool-process tab, and any other value shows it. The frame
            // and its line are toggled together so that no separator stays behind for a hidden
            // tab.
            bool showToolProcess = JourneyType != 1;
            frame_ToolProcess.IsVisible = showToolProcess;
            line_ToolProcess.IsVisible = showToolProcess;
        }

        private void PrepareFinishedJourneyLines()
        {
            // These colours apply only when TimelineDefinitionResult is 2. For any other value,
            // the lines and backgrounds keep their current colours.
            if (TimelineDefinitionResult != 2)
                return;

            var fadedLineColor = Color.FromHex("#f5f5f5");
            var endedStageColor = Color.FromHex("#d7d7d7");

            // Each case fades the lines of every stage after the reached one and gives the reached
            // stage's tab the ended background. For example, Interviews fades Offer, Evaluation
            // and Preboarding, then greys stack_Interviews. PreBoarding has no case, so nothing
            // changes for it. This method only sets colours and never restores them.
            switch (ApplicationStageCategory)
            {
                case ApplicationStageCategories.Application:
                    line_ToolProcess.Color = fadedLineColor;
                    line_Interviews.Color = fadedLineColor;
                    line_Offer.Color = fadedLineColor;
                    line_Evaluation.Color = fadedLineColor;
                    line_Preboarding.Color = fadedLineColor;
                    stack_Application.BackgroundColor = endedStageColor;
                    break;
                case ApplicationStageCategories.ToolProcess:
                    line_Interviews.Color = fadedLineColor;
                    line_Offer.Color = fadedLineColor;
                    line_Evaluation.Color = fadedLineColor;
                    line_Preboarding.Color = fadedLineColor;
                    stack_ToolProcess.BackgroundColor = endedStageColor;
                    break;
                case ApplicationStageCategories.Interviews:
                    line_Offer.Color = fadedLineColor;
                    line_Evaluation.Color = fadedLineColor;
                    line_Preboarding.Color = fadedLineColor;
                    stack_Interviews.BackgroundColor = endedStageColor;
                    break;
                case ApplicationStageCategories.Offer:
                    line_Evaluation.Color = fadedLineColor;
                    line_Preboarding.Color = fadedLineColor;
                    stack_Offer.BackgroundColor = endedStageColor;
                    break;
                case ApplicationStageCategories.Evaluation:
                    line_Preboarding.Color = fadedLineColor;
                    stack_Evaluation.BackgroundColor = endedStageColor;
                    break;
            }
        }
    }
}
