using Acr.UserDialogs;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    /// <summary>
    /// Base of the application-process partial views' view models: the dialogs and a change
    /// notification named by UpdateType, whose members are the property names.
    /// </summary>
    public class ApplicationProcessPartialViewViewModel : BaseViewModel
    {
        public IUserDialogs PageDialog = UserDialogs.Instance;

        public enum UpdateType
        {
            HorizontalTitle,
            BigDescription,
            BigDescriptionVisible,
            SmallDescription,
            SmallDescriptionVisible,
            ActionButtonVisible,
            ActionButtonText,
            BGColor,
            BottomBGColor,
            FontColor,
            IconImageSource,
            UpArrowImageSource,
            BottomStackVisible,
            TimelineDefinition,
            ApplicationId,
            ShowUpArrow,
            UsePhoneOnBusinessCard,
            RequiredDocuments,
            OnBoardingBudy,
            TablePicture,
            BusinessCard
        }

        protected void Notify(UpdateType updateType)
        {
            OnPropertyChanged(updateType.ToString());
        }
    }
}
