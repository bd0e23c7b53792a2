/*
 * Response to deleting a language record; it adds no members to its base type.
 */
namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
    public class DeleteApplicantLanguageInfoResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
