/*
 * Response to deleting a CV; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class DeleteApplicantCVResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
