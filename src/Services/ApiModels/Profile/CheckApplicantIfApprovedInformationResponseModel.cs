/*
 * Response carrying one approval flag alongside the shared status and error fields.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class CheckApplicantIfApprovedInformationResponseModel : BaseResponseModel
    {
        public bool IsApproved { get; set; }
    }
}
