/*
 * Three process states, Passed, Current and Future, numbered 1 to 3.
 */
namespace ApplicantApp.Constants
{
    public enum ProcessStatus
    {
        Passed = 1,
        Current = 2,
        Future = 3
    }
}
