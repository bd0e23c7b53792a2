/*
 * Response to updating the no-language flag; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class UpdateApplicantNotHavingLanguageStatusResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
