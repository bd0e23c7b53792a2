/*
 * Response to updating the no-work-experience flag; it adds nothing to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class UpdateApplicantNotHavingWorkExperienceStatusResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
