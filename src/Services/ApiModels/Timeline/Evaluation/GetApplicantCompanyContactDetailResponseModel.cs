/*
 * Response wrapping one company contact item, which is null on a new instance.
 */
namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class GetApplicantCompanyContactDetailResponseModel: BaseResponseModel
    {
        public ApplicantCompanyContactItem CompanyContact { get; set; }
    }
}
