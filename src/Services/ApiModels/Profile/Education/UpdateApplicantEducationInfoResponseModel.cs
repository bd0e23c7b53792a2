/*
 * Response to updating an education record; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile.Education
{
    public class UpdateApplicantEducationInfoResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
