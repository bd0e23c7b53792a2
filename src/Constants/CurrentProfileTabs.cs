/*
 * Lists five profile tabs; with no explicit values they number 0 through 4.
 */
namespace ApplicantApp.Constants
{
    public enum CurrentProfileTabs
    {
        Experience,
        Education,
        Competence,
        GeneralInfo,
        PreviewProfile
    }
}
