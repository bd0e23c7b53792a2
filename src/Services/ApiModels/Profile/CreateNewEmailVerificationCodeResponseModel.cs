/*
 * Response to requesting a new verification code; it declares no properties beyond its base
 * response type.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class CreateNewEmailVerificationCodeResponseModel : BaseResponseModel
    {
        #region Constructors

        public CreateNewEmailVerificationCodeResponseModel()
        {
        }

        #endregion

        #region Properties



        #endregion
    }
}
