/*
 * Request type for fetching certifications; it declares no properties and has no base type, so an
 * instance carries no data.
 */
namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
    public class GetApplicantCertificationsRequestModel
    {
        #region Constructors

        public GetApplicantCertificationsRequestModel()
        {
        }

        #endregion

        #region Properties



        #endregion
    }
}
