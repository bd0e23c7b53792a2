namespace ApplicantApp.ViewModels
{
    /// <summary>
    /// LookupSearchPage binds to itself and gets its rows from an ILookupService, so this holds
    /// nothing.
    /// </summary>
    public class LookupSearchPageViewModel : BaseViewModel
    {
    }
}
