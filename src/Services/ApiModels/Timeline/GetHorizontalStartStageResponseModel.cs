namespace ApplicantApp.Services.ApiModels.Timeline
{
    /// <summary>
    /// Response wrapping the start stage's timeline definition, null on a new instance.
    /// </summary>
    public class GetHorizontalStartStageResponseModel : BaseResponseModel
    {
        public TimelineDefinitionItemModel Definition { get; set; }
    }
}
