/*
 * Response with only the base response fields; its empty constructor sets nothing.
 */
namespace ApplicantApp.Services.ApiModels.Application
{
    public class WithdrawApplicationResponseModel : BaseResponseModel
    {
        public WithdrawApplicationResponseModel()
        {
        }
    }
}
