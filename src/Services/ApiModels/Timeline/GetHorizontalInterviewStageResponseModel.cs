namespace ApplicantApp.Services.ApiModels.Timeline
{
    /// <summary>
    /// Response wrapping the interview stage's timeline definition, null on a new instance.
    /// </summary>
    public class GetHorizontalInterviewStageResponseModel : BaseResponseModel
    {
        public TimelineDefinitionItemModel Definition { get; set; }
    }
}
