/*
 * Adds no fields, so the merge outcome is carried only by what BaseResponseModel holds.
 */
namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class AccountMergeWithAppleIdOutModel : BaseResponseModel
    {
    }
}
