/*
 * Request setting the NotHavingWorkExperience flag; as a plain bool, it is sent as false unless
 * set.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class UpdateApplicantNotHavingWorkExperienceStatusRequestModel
    {
        #region Constructors

        public UpdateApplicantNotHavingWorkExperienceStatusRequestModel()
        {
        }

        #endregion

        #region Properties

        public bool NotHavingWorkExperience { get; set; }

        #endregion
    }
}
