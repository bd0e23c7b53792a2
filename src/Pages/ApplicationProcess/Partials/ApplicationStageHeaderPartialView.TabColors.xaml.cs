/*
 * Keeps an application's stage state in change-notifying properties and uses it to paint a
 * six-stage header strip and to mark the active stage with an up arrow. Each public setter ignores
 * an unchanged value, stores the new one and raises PropertyChanged. The three stage-related
 * setters also announce CurrentStageCategory, a private value derived once from UserNeedAction,
 * ApplicationPreviousStageCategory and ApplicationStageCategory. SetTabsAndLinesColor and
 * PrepareUpArrowView read ApplicationStageCategory at the moment they run, and no setter here
 * calls them. So the category must be assigned before either is invoked, and they must be called
 * again to reflect a later change.
 */
using System;
using ApplicantApp.Constants;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationStageHeaderPartialView : ContentView
    {
        /// <summary>
        /// Backing store for ApplicationId; it holds Guid.Empty until a value is assigned.
        /// </summary>
        private Guid htu;
        /// <summary>
        /// Backing store for ApplicationStageCategory, the category both painting methods branch
        /// on; until set it holds the enum's default (zero) value.
        /// </summary>
        private ApplicationStageCategories htv;
        /// <summary>
        /// Backing store for UserNeedAction, which decides whether CurrentStageCategory is taken
        /// from the previous or the present category.
        /// </summary>
        private bool htw;
        /// <summary>
        /// Backing store for ApplicationPreviousStageCategory, consulted only when UserNeedAction
        /// is true.
        /// </summary>
        private ApplicationStageCategories htx;
        /// <summary>
        /// Backing stores for JourneyType, IsReadOnly, LockDocuments and TimelineDefinitionResult;
        /// in this file they are only read and written through those properties.
        /// </summary>
        private int hty;
        private bool htz;
        private bool hua;
        private int hub;

        public Guid ApplicationId
        {
            get
            {
                return htu;
            }
            set
            {
                // The equality guard means assigning the same Guid again raises no
                // PropertyChanged, so bindings are not refreshed by a repeated set.
                if (htu == value)
                    return;

                this.htu = value;
                OnPropertyChanged("ApplicationId");
            }
        }

        public ApplicationStageCategories ApplicationStageCategory
        {
            get
            {
                return htv;
            }
            set
            {
                if (htv == value)
                    return;

                this.htv = value;
                // CurrentStageCategory is announced before the raw category, so listeners on the
                // derived value hear of the change first.
                OnPropertyChanged("CurrentStageCategory");
                OnPropertyChanged("ApplicationStageCategory");
            }
        }

        public bool UserNeedAction
        {
            get
            {
                return htw;
            }
            set
            {
                if (htw == value)
                    return;

                this.htw = value;
                // Changing UserNeedAction switches which category CurrentStageCategory would be
                // derived from, hence the extra notice.
                OnPropertyChanged("CurrentStageCategory");
                OnPropertyChanged("UserNeedAction");
            }
        }

        public ApplicationStageCategories ApplicationPreviousStageCategory
        {
            get
            {
                return htx;
            }
            set
            {
                if (htx == value)
                    return;

                this.htx = value;
                // The previous category feeds CurrentStageCategory only when UserNeedAction is
                // true, but this notice is raised either way.
                OnPropertyChanged("CurrentStageCategory");
                OnPropertyChanged("ApplicationPreviousStageCategory");
            }
        }

        public int JourneyType
        {
            get
            {
                return hty;
            }
            set
            {
                if (hty == value)
                    return;

                this.hty = value;
                // Like IsReadOnly, LockDocuments and TimelineDefinitionResult below, this raises
                // only its own name; nothing else in this file reacts to it.
                OnPropertyChanged("JourneyType");
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return htz;
            }
            set
            {
                if (htz == value)
                    return;

                this.htz = value;
                // Only the IsReadOnly name is raised; neither painting method reads this flag.
                OnPropertyChanged("IsReadOnly");
            }
        }

        public bool LockDocuments
        {
            get
            {
                return hua;
            }
            set
            {
                if (hua == value)
                    return;

                this.hua = value;
                // Only the LockDocuments name is raised; the strip and arrows do not depend on it.
                OnPropertyChanged("LockDocuments");
            }
        }

        public int TimelineDefinitionResult
        {
            get
            {
                return hub;
            }
            set
            {
                if (hub == value)
                    return;

                this.hub = value;
                // Only the TimelineDefinitionResult name is raised; no code in this file reads it.
                OnPropertyChanged("TimelineDefinitionResult");
            }
        }

        ApplicationStageCategories CurrentStageCategory
        {
            get
            {
                // The first read fills the stored nullable value. With UserNeedAction true it
                // takes ApplicationPreviousStageCategory, otherwise ApplicationStageCategory. For
                // example, UserNeedAction true, previous Interviews and current Offer gives
                // Interviews. After that the stored value is returned as is. The three setters
                // above raise the notification but do not reset it here, so only the setter below
                // replaces it.
                if (!currentStageCategory.HasValue)
                {
                    this.currentStageCategory = UserNeedAction ? this.ApplicationPreviousStageCategory : this.ApplicationStageCategory;
                }

                return currentStageCategory.Value;
            }
            set
            {
                // Comparing through the getter means the first call may derive and store a value
                // before comparing. If that derived value already equals the new one, nothing more
                // is stored and no notice is raised.
                if (CurrentStageCategory == value)
                    return;

                this.currentStageCategory = value;
                OnPropertyChanged("CurrentStageCategory");
            }
        }

        /// <summary>
        /// Colours the strip from ApplicationStageCategory, not CurrentStageCategory. Stages before
        /// the current one get the WelvetoRed background with white icon and title. The current
        /// stage gets #cc000000, which is black at alpha 0xCC (204/255, about 80%), with white icon
        /// and title. Later stages get a white background with grey #cacaca icon and title. The
        /// connector line in front of a stage is red once that stage is reached and grey otherwise.
        /// A category matching no branch leaves every element as it was.
        /// </summary>
        private void SetTabsAndLinesColor()
        {
            // Application is the first stage, so its own tab is the dark current tab and no
            // connector lies before it. Every branch repaints all six tabs, icons and titles and
            // all five connectors, so no earlier state of the strip shows through.
            if (this.ApplicationStageCategory == ApplicationStageCategories.Application)
            {
                // The current tab pairs the semi-transparent dark fill with the white icon
                // variant, matching its white title.
                this.stack_Application.BackgroundColor = Color.FromHex("#cc000000");
                this.cimg_Application.Source = SvgImageSource.FromFile("tab_submission_white.svg");
                this.lbl_ApplicationTitle.TextColor = Color.White;

                // line_ToolProcess is the connector in front of the ToolProcess tab; it stays grey
                // because ToolProcess is not yet reached.
                this.line_ToolProcess.Color = Color.FromHex("#cacaca");
                this.stack_ToolProcess.BackgroundColor = Color.White;
                this.cimg_ToolProcess.Source = SvgImageSource.FromFile("tab_toolprocess_gray.svg");
                this.lbl_ToolProcessTitle.TextColor = Color.FromHex("#cacaca");

                this.line_Interviews.Color = Color.FromHex("#cacaca");
                this.stack_Interviews.BackgroundColor = Color.White;
                this.cimg_Interviews.Source = SvgImageSource.FromFile("tap_interviews_gray.svg");
                this.lbl_InterviewsTitle.TextColor = Color.FromHex("#cacaca");

                this.line_Offer.Color = Color.FromHex("#cacaca");
                this.stack_Offer.BackgroundColor = Color.White;
                this.cimg_Offer.Source = SvgImageSource.FromFile("tap_proposal_gray.svg");
                this.lbl_OfferTitle.TextColor = Color.FromHex("#cacaca");

                this.line_Evaluation.Color = Color.FromHex("#cacaca");
                this.stack_Evaluation.BackgroundColor = Color.White;
                this.cimg_Evaluation.Source = SvgImageSource.FromFile("tap_evaluation_gray.svg");
                this.lbl_EvaluationTitle.TextColor = Color.FromHex("#cacaca");

                this.line_Preboarding.Color = Color.FromHex("#cacaca");
                this.stack_Preboarding.BackgroundColor = Color.White;
                this.cimg_Preboarding.Source = SvgImageSource.FromFile("tap_preboarding_gray.svg");
                this.lbl_PreboardigTitle.TextColor = Color.FromHex("#cacaca");
            }
            else if (this.ApplicationStageCategory == ApplicationStageCategories.ToolProcess)
            {
                this.stack_Application.BackgroundColor = Statics.WelvetoRed;
                this.cimg_Application.Source = SvgImageSource.FromFile("tab_submission_white.svg");
                this.lbl_ApplicationTitle.TextColor = Color.White;

                // Once ToolProcess is reached, the connector in front of it turns red while the
                // tab itself takes the dark current fill.
                this.line_ToolProcess.Color = Statics.WelvetoRed;
                this.stack_ToolProcess.BackgroundColor = Color.FromHex("#cc000000");
                this.cimg_ToolProcess.Source = SvgImageSource.FromFile("tab_toolprocess_white.svg");
                this.lbl_ToolProcessTitle.TextColor = Color.White;

                this.line_Interviews.Color = Color.FromHex("#cacaca");
                this.stack_Interviews.BackgroundColor = Color.White;
                this.cimg_Interviews.Source = SvgImageSource.FromFile("tap_interviews_gray.svg");
                this.lbl_InterviewsTitle.TextColor = Color.FromHex("#cacaca");

                this.line_Offer.Color = Color.FromHex("#cacaca");
                this.stack_Offer.BackgroundColor = Color.White;
                this.cimg_Offer.Source = SvgImageSource.FromFile("tap_proposal_gray.svg");
                this.lbl_OfferTitle.TextColor = Color.FromHex("#cacaca");

                this.line_Evaluation.Color = Color.FromHex("#cacaca");
                this.stack_Evaluation.BackgroundColor = Color.White;
                this.cimg_Evaluation.Source = SvgImageSource.FromFile("tap_evaluation_gray.svg");
                this.lbl_EvaluationTitle.TextColor = Color.FromHex("#cacaca");

                this.line_Preboarding.Color = Color.FromHex("#cacaca");
                this.stack_Preboarding.BackgroundColor = Color.White;
                this.cimg_Preboarding.Source = SvgImageSource.FromFile("tap_preboarding_gray.svg");
                this.lbl_PreboardigTitle.TextColor = Color.FromHex("#cacaca");
            }
            else if (this.ApplicationStageCategory == ApplicationStageCategories.Interviews)
            {
                this.stack_Application.BackgroundColor = Statics.WelvetoRed;
                this.cimg_Application.Source = SvgImageSource.FromFile("tab_submission_white.svg");
                this.lbl_ApplicationTitle.TextColor = Color.White;

                this.line_ToolProcess.Color = Statics.WelvetoRed;
                this.stack_ToolProcess.BackgroundColor = Statics.WelvetoRed;
                this.cimg_ToolProcess.Source = SvgImageSource.FromFile("tab_toolprocess_white.svg");
                this.lbl_ToolProcessTitle.TextColor = Color.White;

                this.line_Interviews.Color = Statics.WelvetoRed;
                this.stack_Interviews.BackgroundColor = Color.FromHex("#cc000000");
                this.cimg_Interviews.Source = SvgImageSource.FromFile("tap_interviews_white.svg");
                this.lbl_InterviewsTitle.TextColor = Color.White;

                this.line_Offer.Color = Color.FromHex("#cacaca");
                this.stack_Offer.BackgroundColor = Color.White;
                this.cimg_Offer.Source = SvgImageSource.FromFile("tap_proposal_gray.svg");
                this.lbl_OfferTitle.TextColor = Color.FromHex("#cacaca");

                this.line_Evaluation.Color = Color.FromHex("#cacaca");
                this.stack_Evaluation.BackgroundColor = Color.White;
                this.cimg_Evaluation.Source = SvgImageSource.FromFile("tap_evaluation_gray.svg");
                this.lbl_EvaluationTitle.TextColor = Color.FromHex("#cacaca");

                this.line_Preboarding.Color = Color.FromHex("#cacaca");
                this.stack_Preboarding.BackgroundColor = Color.White;
                this.cimg_Preboarding.Source = SvgImageSource.FromFile("tap_preboarding_gray.svg");
                this.lbl_PreboardigTitle.TextColor = Color.FromHex("#cacaca");
            }
            else if (this.ApplicationStageCategory == ApplicationStageCategories.Offer)
            {
                this.stack_Application.BackgroundColor = Statics.WelvetoRed;
                this.cimg_Application.Source = SvgImageSource.FromFile("tab_submission_white.svg");
                this.lbl_ApplicationTitle.TextColor = Color.White;

                this.line_ToolProcess.Color = Statics.WelvetoRed;
                this.stack_ToolProcess.BackgroundColor = Statics.WelvetoRed;
                this.cimg_ToolProcess.Source = SvgImageSource.FromFile("tab_toolprocess_white.svg");
                this.lbl_ToolProcessTitle.TextColor = Color.White;

                this.line_Interviews.Color = Statics.WelvetoRed;
                this.stack_Interviews.BackgroundColor = Statics.WelvetoRed;
                this.cimg_Interviews.Source = SvgImageSource.FromFile("tap_interviews_white.svg");
                this.lbl_InterviewsTitle.TextColor = Color.White;

                // For Offer, the connector in front of Offer turns red and Offer becomes the dark
                // tab, leaving Evaluation and Preboarding unreached.
                this.line_Offer.Color = Statics.WelvetoRed;
                this.stack_Offer.BackgroundColor = Color.FromHex("#cc000000");
                this.cimg_Offer.Source = SvgImageSource.FromFile("tap_proposal_white.svg");
                this.lbl_OfferTitle.TextColor = Color.White;

                this.line_Evaluation.Color = Color.FromHex("#cacaca");
                this.stack_Evaluation.BackgroundColor = Color.White; 
                this.cimg_Evaluation.Source = SvgImageSource.FromFile("tap_evaluation_gray.svg");
                this.lbl_EvaluationTitle.TextColor = Color.FromHex("#cacaca");

                this.line_Preboarding.Color = Color.FromHex("#cacaca");
                this.stack_Preboarding.BackgroundColor = Color.White;
                this.cimg_Preboarding.Source = SvgImageSource.FromFile("tap_preboarding_gray.svg");
                this.lbl_PreboardigTitle.TextColor = Color.FromHex("#cacaca");
            }             
            else if (this.ApplicationStageCategory == ApplicationStageCategories.Evaluation)
            {
                this.stack_Application.BackgroundColor = Statics.WelvetoRed;
                this.cimg_Application.Source = SvgImageSource.FromFile("tab_submission_white.svg");
                this.lbl_ApplicationTitle.TextColor = Color.White;

                this.line_ToolProcess.Color = Statics.WelvetoRed;
                this.stack_ToolProcess.BackgroundColor = Statics.WelvetoRed;
                this.cimg_ToolProcess.Source = SvgImageSource.FromFile("tab_toolprocess_white.svg");
                this.lbl_ToolProcessTitle.TextColor = Color.White;

                this.line_Interviews.Color = Statics.WelvetoRed;
                this.stack_Interviews.BackgroundColor = Statics.WelvetoRed;
                this.cimg_Interviews.Source = SvgImageSource.FromFile("tap_interviews_white.svg");
                this.lbl_InterviewsTitle.TextColor = Color.White;

                this.line_Offer.Color = Statics.WelvetoRed;
                this.stack_Offer.BackgroundColor = Statics.WelvetoRed;
                this.cimg_Offer.Source = SvgImageSource.FromFile("tap_proposal_white.svg");
                this.lbl_OfferTitle.TextColor = Color.White;

                this.line_Evaluation.Color = Statics.WelvetoRed;
                this.stack_Evaluation.BackgroundColor = Color.FromHex("#cc000000");
                this.cimg_Evaluation.Source = SvgImageSource.FromFile("tap_evaluation_white.svg");
                this.lbl_EvaluationTitle.TextColor = Color.White;

                this.line_Preboarding.Color = Color.FromHex("#cacaca");
                this.stack_Preboarding.BackgroundColor = Color.White;
                this.cimg_Preboarding.Source = SvgImageSource.FromFile("tap_preboarding_gray.svg");
                this.lbl_PreboardigTitle.TextColor = Color.FromHex("#cacaca");
            }
            else if (this.ApplicationStageCategory == ApplicationStageCategories.PreBoarding)
            {
                this.stack_Application.BackgroundColor = Statics.WelvetoRed;
                this.cimg_Application.Source = SvgImageSource.FromFile("tab_submission_white.svg");
                this.lbl_ApplicationTitle.TextColor = Color.White;

                this.line_ToolProcess.Color = Statics.WelvetoRed;
                this.stack_ToolProcess.BackgroundColor = Statics.WelvetoRed;
                this.cimg_ToolProcess.Source = SvgImageSource.FromFile("tab_toolprocess_white.svg");
                this.lbl_ToolProcessTitle.TextColor = Color.White;

                this.line_Interviews.Color = Statics.WelvetoRed;
                this.stack_Interviews.BackgroundColor = Statics.WelvetoRed;
                this.cimg_Interviews.Source = SvgImageSource.FromFile("tap_interviews_white.svg");
                this.lbl_InterviewsTitle.TextColor = Color.White;

                this.line_Offer.Color = Statics.WelvetoRed;
                this.stack_Offer.BackgroundColor = Statics.WelvetoRed;
                this.cimg_Offer.Source = SvgImageSource.FromFile("tap_proposal_white.svg");
                this.lbl_OfferTitle.TextColor = Color.White;

                this.line_Evaluation.Color = Statics.WelvetoRed;
                this.stack_Evaluation.BackgroundColor = Statics.WelvetoRed;
                this.cimg_Evaluation.Source = SvgImageSource.FromFile("tap_evaluation_white.svg");
                this.lbl_EvaluationTitle.TextColor = Color.White;

                this.line_Preboarding.Color = Statics.WelvetoRed;
                this.stack_Preboarding.BackgroundColor = Color.FromHex("#cc000000");
                this.cimg_Preboarding.Source = SvgImageSource.FromFile("tap_preboarding_white.svg");
                this.lbl_PreboardigTitle.TextColor = Color.White;
            }
        }

        /// <summary>
        /// Shows the up-arrow image under the tab matching ApplicationStageCategory. It only ever
        /// sets IsVisible to true and never hides the other five, so calling it again after the
        /// category changes leaves the earlier arrow showing as well. A category matching no branch
        /// changes nothing.
        /// </summary>
        public void PrepareUpArrowView()
        {
            if (this.ApplicationStageCategory == ApplicationStageCategories.Application)
            {
                // Only this one arrow is touched; the others keep whatever visibility they already
                // had.
                this.img_UpArrowApplication.IsVisible = true;
            }
            else if (this.ApplicationStageCategory == ApplicationStageCategories.ToolProcess)
            {
                this.img_UpArrowToolProcess.IsVisible = true;
            }
            else if (this.ApplicationStageCategory == ApplicationStageCategories.Interviews)
            {
                this.img_UpArrowInterview.IsVisible = true;
            }
            else if (this.ApplicationStageCategory == ApplicationStageCategories.Offer)
            {
                this.img_UpArrowOffer.IsVisible = true;
            }
            else if (this.ApplicationStageCategory == ApplicationStageCategories.Evaluation)
            {
                this.img_UpArrowEvaluation.IsVisible = true;
            }
            else if (this.ApplicationStageCategory == ApplicationStageCategories.PreBoarding)
            {
                this.img_UpArrowPreboarding.IsVisible = true;
            }
        }
    }
}
