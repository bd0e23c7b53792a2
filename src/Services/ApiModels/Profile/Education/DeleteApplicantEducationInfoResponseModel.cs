/*
 * Response to deleting an education record; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile.Education
{
    public class DeleteApplicantEducationInfoResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
