/*
 * Two exam types numbered 1 and 2, so zero matches no member.
 */
namespace ApplicantApp.Constants
{
    public enum ExamTypes
    {
        Screening = 1,
        Assestment = 2,
    }
}
