/*
 * Two timeline orientations; Vertical is zero, so it is the default.
 */
namespace ApplicantApp.Constants
{
    public enum TimelineTypes
    {
        Vertical = 0,
        Horizontal = 1,
    }
}
