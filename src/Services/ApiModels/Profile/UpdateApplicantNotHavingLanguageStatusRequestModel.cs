/*
 * Request setting the NotHavingLanguage flag; as a plain bool, it is sent as false unless set.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class UpdateApplicantNotHavingLanguageStatusRequestModel
    {
        #region Constructors

        public UpdateApplicantNotHavingLanguageStatusRequestModel()
        {
        }

        #endregion

        #region Properties

        public bool NotHavingLanguage { get; set; }

        #endregion
    }
}
