/*
 * Five master tab options numbered 0 to 4 in declaration order.
 */
namespace ApplicantApp.Constants
{
    public enum MasterTabOptions
    {
        Profile,
        Applications,
        Jobs,
        Messages,
        Other,
    }
}
