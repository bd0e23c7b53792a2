/*
 * Fetches one horizontal stage of an application per call and keeps the header's bound state in
 * step with it. Each of the seven stage fetches builds its request from the application Id and
 * reads the answer through Read. It then passes the answer's Definition to SetUpArrow and only
 * after that returns the answer, so the arrow is already set when the caller sees the model.
 * Because every fetch writes the same UpArrowImageSource, the arrow shows the result of whichever
 * fetch finished last. The footer texts and the tab visibility are never set here, only from
 * outside.
 */
using System;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels.Timeline;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    /// <summary>
    /// Fetches the horizontal stage shown by the header and holds the header's bound texts. The up
    /// arrow under the current tab takes the colour of the last fetched stage message.
    /// </summary>
    public class ApplicationStageHeaderPartialViewViewModel : ApplicationProcessPartialViewViewModel
    {
        /// <summary>
        /// Raises its change under its own name through nameof, unlike UpArrowImageSource, which
        /// goes through Notify.
        /// </summary>
        private bool _TimelineTabsVisible;
        public bool TimelineTabsVisible
        {
            get => _TimelineTabsVisible;
            set
            {
                if (_TimelineTabsVisible == value)
                    return;

                _TimelineTabsVisible = value;
                OnPropertyChanged(nameof(TimelineTabsVisible));
            }
        }

        /// <summary>
        /// Notify raises the enum member's name as the property name, so the member
        /// UpArrowImageSource must keep exactly this property's spelling or bindings to the arrow
        /// stop updating.
        /// </summary>
        private ImageSource _UpArrowImageSource;
        public ImageSource UpArrowImageSource
        {
            get => _UpArrowImageSource;
            set
            {
                // Equals falls back to whatever equality ImageSource itself provides; storing the
                // instance already held raises nothing.
                if (Equals(_UpArrowImageSource, value))
                    return;

                _UpArrowImageSource = value;
                Notify(UpdateType.UpArrowImageSource);
            }
        }

        private string _FooterSubject;
        public string FooterSubject
        {
            get => _FooterSubject;
            set
            {
                if (_FooterSubject == value)
                    return;

                _FooterSubject = value;
                OnPropertyChanged(nameof(FooterSubject));
            }
        }

        private string _FooterDescription;
        public string FooterDescription
        {
            get => _FooterDescription;
            set
            {
                if (_FooterDescription == value)
                    return;

                _FooterDescription = value;
                OnPropertyChanged(nameof(FooterDescription));
            }
        }

        /// <summary>
        /// When Read yields no model, SetUpArrow receives null and returns at once, so a failed
        /// fetch leaves the arrow as the previous stage set it.
        /// </summary>
        public async Task<GetHorizontalStartStageResponseModel> GetHorizontalStartStage(Guid applicationId)
        {
            var model = await this.Read<GetHorizontalStartStageResponseModel>(await ApiManager.GetHorizontalStartStage(new GetHorizontalStartStageRequestModel { ApplicationId = applicationId }));
            SetUpArrow(model?.Definition);
            return model;
        }

        /// <summary>
        /// Same path as GetHorizontalStartStage, for the application stage; only the request and
        /// answer types differ.
        /// </summary>
        public async Task<GetHorizontalApplicationStageResponseModel> GetHorizontalApplicationStage(Guid applicationId)
        {
            var model = await this.Read<GetHorizontalApplicationStageResponseModel>(await ApiManager.GetHorizontalApplicationStage(new GetHorizontalApplicationStageRequestModel { ApplicationId = applicationId }));
            SetUpArrow(model?.Definition);
            return model;
        }

        public async Task<GetHorizontalToolProcessStageResponseModel> GetHorizontalToolProcessStage(Guid applicationId)
        {
            var model = await this.Read<GetHorizontalToolProcessStageResponseModel>(await ApiManager.GetHorizontalToolProcessStage(new GetHorizontalToolProcessStageRequestModel { ApplicationId = applicationId }));
            SetUpArrow(model?.Definition);
            return model;
        }

        public async Task<GetHorizontalInterviewStageResponseModel> GetHorizontalInterviewStage(Guid applicationId)
        {
            var model = await this.Read<GetHorizontalInterviewStageResponseModel>(await ApiManager.GetHorizontalInterviewStage(new GetHorizontalInterviewStageRequestModel { ApplicationId = applicationId }));
            SetUpArrow(model?.Definition);
            return model;
        }

        public async Task<GetHorizontalOfferStageResponseModel> GetHorizontalOfferStage(Guid applicationId)
        {
            var model = await this.Read<GetHorizontalOfferStageResponseModel>(await ApiManager.GetHorizontalOfferStage(new GetHorizontalOfferStageRequestModel { ApplicationId = applicationId }));
            SetUpArrow(model?.Definition);
            return model;
        }

        public async Task<GetHorizontalEvaluationStageResponseModel> GetHorizontalEvaluationStage(Guid applicationId)
        {
            var model = await this.Read<GetHorizontalEvaluationStageResponseModel>(await ApiManager.GetHorizontalEvaluationStage(new GetHorizontalEvaluationStageRequestModel { ApplicationId = applicationId }));
            SetUpArrow(model?.Definition);
            return model;
        }

        /// <summary>
        /// Last of the seven fetches; a further stage fetch must repeat this shape, including the
        /// SetUpArrow call, or that stage will not colour the arrow.
        /// </summary>
        public async Task<GetHorizontalPreboardingStageResponseModel> GetHorizontalPreboardingStage(Guid applicationId)
        {
            var model = await this.Read<GetHorizontalPreboardingStageResponseModel>(await ApiManager.GetHorizontalPreboardingStage(new GetHorizontalPreboardingStageRequestModel { ApplicationId = applicationId }));
            SetUpArrow(model?.Definition);
            return model;
        }

        /// <summary>
        /// The same colours as the message card's own arrow: dark gray for ONGOING, red for FAILED,
        /// light gray otherwise. A missing definition keeps the arrow as it is.
        /// </summary>
        private void SetUpArrow(TimelineDefinitionItemModel definition)
        {
            // A null definition, from a failed read or from an answer without one, leaves
            // UpArrowImageSource unchanged and raises no notification.
            if (definition == null)
                return;

            // ONGOING is tested first and FAILED second; any other result value falls through to
            // the light-gray file.
            if (definition.TimelineDefinitionResult == TimelineDefinitionResult.ONGOING)
                UpArrowImageSource = SvgImageSource.FromFile("hz_up_arrow_darkgray.svg");
            else if (definition.TimelineDefinitionResult == TimelineDefinitionResult.FAILED)
                UpArrowImageSource = SvgImageSource.FromFile("hz_up_arrow_red.svg");
            else
                UpArrowImageSource = SvgImageSource.FromFile("hz_up_arrow_lightgray.svg");
        }
    }
}
