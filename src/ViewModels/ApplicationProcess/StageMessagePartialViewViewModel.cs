/*
 * Backs the message panel for one application timeline stage: its texts, colors, icons and action
 * button are all computed on read from TimelineDefinition, mainly from its
 * TimelineDefinitionResult and its CheckAndShare, RequiredUserInterActions and ApplicantInteracted
 * flags. Assigning TimelineDefinition raises an update for each of those computed values, and that
 * is what makes a listening view re-read them. SetApplicationTimelineToNextStep needs
 * ApplicationId and TimelineDefinition both assigned first, since it reads ApplicationId.Value and
 * the definition's ApplicationTimelineId.
 */
using System;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Services;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Timeline;
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Linq;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    public class StageMessagePartialViewViewModel : ApplicationProcessPartialViewViewModel
    {
        private TimelineDefinitionItemModel _TimelineDefinition;

        public TimelineDefinitionItemModel TimelineDefinition
        {
            get => _TimelineDefinition;
            set
            {
                // Skips all notifications when the same definition is assigned again;
                // object.Equals also treats two nulls as equal.
                if (Equals(_TimelineDefinition, value))
                    return;

                _TimelineDefinition = value;
                // Every computed property below reads the definition, so each gets its own update;
                // ShowUpArrow does not depend on it and is not in this list. The
                // TimelineDefinition update itself is raised last, after the derived ones.
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.HorizontalTitle);
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.BigDescription);
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.BigDescriptionVisible);
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.SmallDescription);
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.SmallDescriptionVisible);
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.ActionButtonVisible);
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.ActionButtonText);
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.BGColor);
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.BottomBGColor);
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.FontColor);
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.IconImageSource);
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.UpArrowImageSource);
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.BottomStackVisible);
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.TimelineDefinition);
            }
        }

        private Guid? _ApplicationId;

        /// <summary>
        /// Only SetApplicationTimelineToNextStep reads this; nothing in the class assigns it.
        /// </summary>
        public Guid? ApplicationId
        {
            get => _ApplicationId;
            set
            {
                if (Equals(_ApplicationId, value))
                    return;

                _ApplicationId = value;
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.ApplicationId);
            }
        }

        #region Parameters

        private bool _ShowUpArrow;
        /// <summary>
        /// A plain flag assigned from outside; unlike the colors and images it is independent of
        /// TimelineDefinition.
        /// </summary>
        public bool ShowUpArrow
        {
            get => _ShowUpArrow;
            set
            {
                if (_ShowUpArrow == value)
                    return;

                _ShowUpArrow = value;
                Notify(ApplicationProcessPartialViewViewModel.UpdateType.ShowUpArrow);
            }
        }

        /// <summary>
        /// These three pass through the definition's text, and like every getter in this region
        /// they dereference TimelineDefinition, so it must be assigned before anything reads them.
        /// </summary>
        public string HorizontalTitle { get => TimelineDefinition.HorizontalTitle; }
        public string BigDescription { get => TimelineDefinition.BigDescription; }
        public string SmallDescription { get => TimelineDefinition.SmallDescription; }
        /// <summary>
        /// PENDING always hides the button. Otherwise, when no interaction is required or the
        /// applicant already interacted, the button shows only with CheckAndShare. Example:
        /// ONGOING, interaction required, not yet interacted gives true; ONGOING, no interaction
        /// required, CheckAndShare off gives false.
        /// </summary>
        public bool ActionButtonVisible
        {
            get
            {
                if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.PENDING)
                {
                    return false;
                }
                else if (!TimelineDefinition.RequiredUserInterActions || TimelineDefinition.ApplicantInteracted)
                {
                    if (!TimelineDefinition.CheckAndShare)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Hides the big description when its text is null or empty; SmallDescriptionVisible
        /// applies the same rule to SmallDescription.
        /// </summary>
        public bool BigDescriptionVisible
        {
            get
            {
                if (string.IsNullOrEmpty(BigDescription))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public bool SmallDescriptionVisible
        {
            get
            {
                if (string.IsNullOrEmpty(SmallDescription))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Chooses between two fixed captions: the first when CheckAndShare is set, otherwise the
        /// second, whatever the result state.
        /// </summary>
        public string ActionButtonText
        {
            get
            {
                if (TimelineDefinition.CheckAndShare)
                {
                    return "Kontrol Et ve Paylaş";
                }
                return "Sonraki Aşamaya Geç";
            }
        }
        /// <summary>
        /// ONGOING and FAILED take shared colors from Statics, PENDING a fixed hex color, and any
        /// other result gives Transparent.
        /// </summary>
        public Color BGColor
        {
            get
            {
                if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.ONGOING)
                {
                   return Statics.WelvetoFontDarkGray;
                }
                else if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.FAILED)
                {
                    return Statics.WelvetoRed;
                }
                else if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.PENDING)
                {
                    return Color.FromHex("#d7d7d7");
                }
                return Color.Transparent;
            }
        }
        /// <summary>
        /// ONGOING is transparent here even though BGColor gives it a color; FAILED and PENDING
        /// each use a fixed hex color, and any other result is transparent.
        /// </summary>
        public Color BottomBGColor
        {
            get
            {
                if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.ONGOING)
                {
                    return Color.Transparent;
                }
                else if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.FAILED)
                {
                    return Color.FromHex("#E51F0F");
                }
                else if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.PENDING)
                {
                    return Color.FromHex("#e6e6e6");
                }
                return Color.Transparent;
            }
        }

        /// <summary>
        /// ONGOING and FAILED both give white, PENDING a fixed hex color, and any other result
        /// returns Transparent.
        /// </summary>
        public Color FontColor
        {
            get
            {
                if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.ONGOING)
                {
                    return Color.White;
                }
                else if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.FAILED)
                {
                    return Color.White;
                }
                else if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.PENDING)
                {
                    return Color.FromHex("#2e2e2e");
                }
                return Color.Transparent;
            }
        }

        /// <summary>
        /// Loads SVG files through SvgImageSource; PENDING and every result other than ONGOING or
        /// FAILED fall through to the dark-gray info icon.
        /// </summary>
        public ImageSource IconImageSource
        {
            get
            {
                if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.ONGOING)
                {
                    return SvgImageSource.FromFile("ic_inprocess_white.svg");
                }
                else if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.FAILED)
                {
                    return SvgImageSource.FromFile("ic_info_white.svg");
                }
                return SvgImageSource.FromFile("ic_info_darkgray.svg");
            }
        }

        /// <summary>
        /// Same three-way split as the icon: ONGOING, FAILED, then one default file for every other
        /// result, PENDING included.
        /// </summary>
        public ImageSource UpArrowImageSource
        {
            get
            {
                if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.ONGOING)
                {
                    return SvgImageSource.FromFile("hz_up_arrow_darkgray.svg");
                }
                else if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.FAILED)
                {
                    return SvgImageSource.FromFile("hz_up_arrow_red.svg");
                }
                return SvgImageSource.FromFile("hz_up_arrow_lightgray.svg");
            }
        }

        /// <summary>
        /// Hidden only for ONGOING without CheckAndShare; the FAILED branch and the fallthrough
        /// both return true, so ONGOING with CheckAndShare, FAILED and PENDING all show it.
        /// </summary>
        public bool BottomStackVisible
        {
            get
            {
                if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.ONGOING
                    && !TimelineDefinition.CheckAndShare)
                {
                    return false;
                }
                else if (TimelineDefinition.TimelineDefinitionResult == TimelineDefinitionResult.FAILED)
                {
                    return true;
                }
                return true;
            }
        }


        #endregion

        /// <summary>
        /// Does no setup; ApplicationId and TimelineDefinition stay unset until the caller assigns
        /// them.
        /// </summary>
        public StageMessagePartialViewViewModel()
        {

        }


        /// <summary>
        /// Asks the server to move this application's timeline past the stage held in
        /// TimelineDefinition. No local state changes, so TimelineDefinition still describes the
        /// old stage afterward.
        /// </summary>
        public async Task<bool> SetApplicationTimelineToNextStep()
        {
            // ApplicationId.Value throws InvalidOperationException when ApplicationId is null,
            // before any request is sent.
            var request = new SetApplicationTimelineToNextStepRequestModel()
            {
                ApplicationId = ApplicationId.Value,
                ApplicationTimelineId = TimelineDefinition.ApplicationTimelineId
            };

            var httpResponse = await ApiManager.SetApplicationTimelineToNextStep(request);

            if (httpResponse.IsSuccessStatusCode)
            {
                var response = await httpResponse.Content.ReadAsStringAsync();
                var model = await Task.Run(() => JsonConvert.DeserializeObject<SetApplicationTimelineToNextStepResponseModel> (response));

                if (model.BaseResponseModelStatus == BaseResponseModelStatus.Error ||
                    !string.IsNullOrEmpty(model.BaseErrorMessage))
                {
                    ShowErrorMessage(model.BaseErrorMessage);
                    return false;
                }
                else if (model.ModelStateErrors != null && model.ModelStateErrors.Any())
                {
                    ShowErrorMessage(model.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }
                // Unlike the preboarding calls there is no Success check: any parsed body without
                // an Error status, error text or model-state errors returns true.
                return true;
            }
            // A non-success HTTP status returns false without showing a message.
            return false;
        }
    }
}
