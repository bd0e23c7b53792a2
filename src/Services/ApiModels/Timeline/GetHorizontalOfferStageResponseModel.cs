namespace ApplicantApp.Services.ApiModels.Timeline
{
    /// <summary>
    /// Response wrapping the offer stage's timeline definition, null on a new instance.
    /// </summary>
    public class GetHorizontalOfferStageResponseModel: BaseResponseModel
    {
        public TimelineDefinitionItemModel Definition { get; set; }
    }
}
