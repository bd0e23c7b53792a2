/*
 * Three themes; Theme1 is 861110000, and Theme2 and Theme3 follow as 861110001 and 861110002.
 */
namespace ApplicantApp.Constants
{
    public enum PrestigeType
    {
        Theme1 = 861110000,
        Theme2,
        Theme3,
    }
}
