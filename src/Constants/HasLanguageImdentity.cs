/*
 * Four values; Almaz is zero, so it is this enum's default value.
 */
namespace ApplicantApp.Constants
{
    public enum HasLanguageImdentity
    {
        BirinciDerece = 1,
        İkinciDerece = 2,
        Alamaz = 3,
        Almaz = 0
    }
}
