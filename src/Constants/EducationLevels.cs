/*
 * Five education levels with consecutive fixed codes, ascending from Highschool to Phd.
 */
namespace ApplicantApp.Constants
{
    public enum EducationLevels
    {
        Highschool = 50472,
        PreGraduate = 50473,
        UnderGraduate = 50474,
        Graduate = 50475,
        Phd = 50476
    }
}
