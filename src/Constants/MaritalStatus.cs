/*
 * Two marital status values with fixed codes; Single's code is below Married's.
 */
namespace ApplicantApp.Constants
{
    public enum MaritalStatus
    {
        Married = 50266,
        Single = 50264
    }
}
