using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels.Timeline;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    /// <summary>
    /// Holds the stages of one application's vertical timeline, in the order the server sends them.
    /// </summary>
    public class ApplicationVerticalTimelineViewViewModel : ApplicationProcessPartialViewViewModel
    {
        private List<ProcessItemModel> _Stages = new List<ProcessItemModel>();
        public List<ProcessItemModel> Stages
        {
            get => _Stages;
            set
            {
                if (Equals(_Stages, value))
                    return;

                _Stages = value;
                OnPropertyChanged(nameof(Stages));
            }
        }

        /// <summary>
        /// True when the timeline was read; Stages then holds its processes. On failure Stages is
        /// left as it was.
        /// </summary>
        public async Task<bool> GetVerticalTimeline(Guid applicationId)
        {
            var model = await this.Read<GetVerticalTimelineResponseModel>(await ApiManager.GetVerticalTimeline(new GetVerticalTimelineRequestModel { ApplicationId = applicationId }));
            if (model == null)
                return false;

            Stages = model.Processes;
            return true;
        }
    }
}
