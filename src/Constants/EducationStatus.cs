/*
 * Three education status values with consecutive fixed codes starting at 50128.
 */
namespace ApplicantApp.Constants
{
    public enum EducationStatus
    {
        ToGraduate = 50128,
        KeepGoing = 50129,
        Abondanment = 50130
    }
}
