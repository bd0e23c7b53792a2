/*
 * Has no fields, so the request sends an empty object.
 */
namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
   public class GetApplicantLanguageInfosRequestModel
    {
    }
}
