/*
 * Response wrapping a single reference item, which is null on a new instance.
 */
namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetApplicantReferenceDetailResponseModel : BaseResponseModel
    {
        public ReferrerEmployeeItemModel ApplicantReference { get; set; }
    } 
}
