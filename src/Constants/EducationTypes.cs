/*
 * Three education type values with consecutive fixed codes starting at 50132.
 */
namespace ApplicantApp.Constants
{
    public enum EducationTypes
    {
        EducationOpen = 50132,
        EducationDayligth = 50133,
        DistanceLearning = 50134
    }
}
