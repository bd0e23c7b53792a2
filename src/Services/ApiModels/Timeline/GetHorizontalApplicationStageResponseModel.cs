namespace ApplicantApp.Services.ApiModels.Timeline
{
    /// <summary>
    /// Response wrapping the application stage's timeline definition, null on a new instance.
    /// </summary>
    public class GetHorizontalApplicationStageResponseModel : BaseResponseModel
    {
        public TimelineDefinitionItemModel Definition { get; set; }
    }
}
