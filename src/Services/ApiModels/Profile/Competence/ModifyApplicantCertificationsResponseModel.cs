/*
 * Adds no fields; the outcome is carried only by BaseResponseModel.
 */
namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
   public class ModifyApplicantCertificationsResponseModel : BaseResponseModel
   {
    }
}
