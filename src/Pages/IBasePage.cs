namespace ApplicantApp.Pages
{
    /// <summary>
    /// Marks the profile section views; it has no members.
    /// </summary>
    public interface IBasePage
    {
    }
}
