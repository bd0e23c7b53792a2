/*
 * Two journey types numbered 1 and 2, so zero matches no member.
 */
namespace ApplicantApp.Constants
{
    public enum JourneyType
    {
        Experienced = 1,
        NotExperienced = 2
    }
}
