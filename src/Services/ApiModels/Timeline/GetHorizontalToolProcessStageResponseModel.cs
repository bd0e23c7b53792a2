namespace ApplicantApp.Services.ApiModels.Timeline
{
    /// <summary>
    /// Response wrapping the tool process stage's timeline definition, null on a new instance.
    /// </summary>
    public class GetHorizontalToolProcessStageResponseModel : BaseResponseModel
    {
        public TimelineDefinitionItemModel Definition { get; set; }
    }
}
