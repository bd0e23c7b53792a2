/*
 * Three direction values; None is zero, so it is this enum's default.
 */
namespace ApplicantApp.Constants
{
    public enum DirectionType
    {
        None = 0,
        FromHR = 1,
        FromApplicant = 2
    }

}
