/*
 * Names nine outcomes of creating an applicant, numbered one through nine; Success is value 3, and
 * zero matches no member.
 */
namespace ApplicantApp.Constants
{
    public enum CreateApplicantResults
    {
        IdentityIsExist = 1,
        MernisIncompatible = 2,
        Success = 3,
        MernisNameInCompatible = 4,
        MernisSurnameInCompatible = 5,
        MernisHasNoResponse = 6,
        MernisServiceReturnedError = 7,
        ApplicantHasEmployeeRecord = 8,
        AccountClosed = 9

    }

}
