/*
 * Response to deleting a work experience entry; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile.Experience
{
    public class DeleteApplicantWorkExperienceResponseModel :BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
