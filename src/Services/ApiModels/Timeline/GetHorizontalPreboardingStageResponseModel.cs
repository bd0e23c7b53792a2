namespace ApplicantApp.Services.ApiModels.Timeline
{
    /// <summary>
    /// Response wrapping the preboarding stage's timeline definition, null on a new instance.
    /// </summary>
    public class GetHorizontalPreboardingStageResponseModel : BaseResponseModel
    {
        public TimelineDefinitionItemModel Definition { get; set; }
    }
}
