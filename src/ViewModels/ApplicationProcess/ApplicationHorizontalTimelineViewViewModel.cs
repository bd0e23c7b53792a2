/*
 * View model for the horizontal timeline view that adds nothing to BaseViewModel.
 */
namespace ApplicantApp.ViewModels.ApplicationProcess
{
    public class ApplicationHorizontalTimelineViewViewModel : BaseViewModel
    {
        public ApplicationHorizontalTimelineViewViewModel()
        {
        }
    }
}
