/*
 * Response to submitting survey answers, with only the shared status and error fields.
 */
namespace ApplicantApp.Services.ApiModels.Survey
{
    public class SetSurveySessionQuestionAnswerListResponseModel : BaseResponseModel
    {
    }
}
