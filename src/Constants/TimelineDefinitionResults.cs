/*
 * Three timeline definition results numbered 1 to 3, with Success first.
 */
namespace ApplicantApp.Constants
{
    public enum TimelineDefinitionResults
    {
        Success = 1,
        Fail = 2,
        Information = 3
    }
}
