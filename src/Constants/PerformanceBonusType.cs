/*
 * Four bonus types; GM is 1, and the others follow as 2, 3 and 4.
 */
namespace ApplicantApp.Constants
{
    public enum PerformanceBonusType
    {
        GM = 1,
        Saha,
        Trading,
        Hukuk,
    }
}
