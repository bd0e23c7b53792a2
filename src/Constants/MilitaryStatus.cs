/*
 * Three military status values with consecutive codes starting at 50268.
 */
namespace ApplicantApp.Constants
{
    public enum MilitaryStatus
    {
        Exempted = 50268,
        Delayed = 50269,
        Demobilized = 50270
    }
}
