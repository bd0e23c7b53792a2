/*
 * Gives the two gender choices fixed numeric codes instead of default ordinals.
 */
namespace ApplicantApp.Constants
{
    public enum ApplicantGender
    {
        Male = 50178,
        Female = 50179
    }
}
