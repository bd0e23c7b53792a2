/*
 * Seven survey answer types with explicit codes from 500000000 to 500000006; member order doesn't
 * follow numeric order.
 */
namespace ApplicantApp.Services.ApiModels.Application
{
    public enum SurveyType
    {
        LikertScale = 500000006,
        YesNoAnswer = 500000005,
        Select = 500000004,
        MultiSelect = 500000000,
        Comment = 500000001,
        Currency = 500000002,
        WholeNumber = 500000003
    }
}
