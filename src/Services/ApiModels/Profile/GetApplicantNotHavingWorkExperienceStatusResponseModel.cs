/*
 * Response to a no-work-experience flag query, returning the NotHavingWorkExperience value that
 * the matching update request sets.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class GetApplicantNotHavingWorkExperienceStatusResponseModel : BaseResponseModel
    {
        #region Constructors

        public GetApplicantNotHavingWorkExperienceStatusResponseModel()
        {
        }

        #endregion

        #region Properties

        public bool NotHavingWorkExperience { get; set; }

        #endregion
    }
}
