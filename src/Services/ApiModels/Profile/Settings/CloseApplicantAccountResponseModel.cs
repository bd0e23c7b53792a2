/*
 * Response to an account closure request, returning its outcome as an integer AccountClosureResult
 * code.
 */
namespace ApplicantApp.Services.ApiModels.Profile.Settings
{
    public class CloseApplicantAccountResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        public int AccountClosureResult { get; set; }

        #endregion
    }
}
