/*
 * Response to a no-language flag query, returning the NotHavingLanguage value that the matching
 * update request sets.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class GetApplicantNotHavingLanguageStatusResponseModel : BaseResponseModel
    {
        #region Constructors

        public GetApplicantNotHavingLanguageStatusResponseModel()
        {
        }

        #endregion

        #region Properties

        public bool NotHavingLanguage { get; set; }

        #endregion
    }
}
