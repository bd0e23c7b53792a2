/*
 * Holds the job name and the timeline layout for an application container page, and each property
 * raises change notification only when its value changes.
 */
using ApplicantApp.Constants;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    public class ApplicationContainerPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as Horizontal, so the horizontal timeline applies until a caller sets another
        /// TimelineTypes value.
        /// </summary>
        TimelineTypes timelineType = TimelineTypes.Horizontal;
        public TimelineTypes TimelineType
        {
            get { return timelineType; }
            set
            {
                if (timelineType == value)
                    return;

                timelineType = value;
                OnPropertyChanged(nameof(TimelineType));
            }
        }

        string jobName;
        public string JobName
        {
            get { return jobName; }
            set
            {
                if (jobName == value)
                    return;

                jobName = value;
                OnPropertyChanged(nameof(JobName));
            }
        }

        public ApplicationContainerPageViewModel()
        {
        }
    }
}
