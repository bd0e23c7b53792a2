/*
 * Four language levels with consecutive codes, ascending from Beginner to Advanced.
 */
namespace ApplicantApp.Constants
{
    public enum LanguageLevels
    {
        Beginner = 50001,
        Intermediate = 50002,
        Good = 50003,
        Advanced = 50004
    }
}
