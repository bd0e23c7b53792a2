namespace ApplicantApp.ViewModels
{
    /// <summary>
    /// View model of the application object.
    /// </summary>
    public class AppViewModel : BaseViewModel
    {
    }
}
