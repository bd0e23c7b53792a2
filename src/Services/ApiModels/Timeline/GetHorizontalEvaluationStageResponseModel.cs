namespace ApplicantApp.Services.ApiModels.Timeline
{
    /// <summary>
    /// Response wrapping the evaluation stage's timeline definition, null on a new instance.
    /// </summary>
    public class GetHorizontalEvaluationStageResponseModel : BaseResponseModel
    {
        public TimelineDefinitionItemModel Definition { get; set; }
    }
}
