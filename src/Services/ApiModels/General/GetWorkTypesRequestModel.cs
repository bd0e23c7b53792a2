/*
 * Empty request, since work types are fetched without any parameters.
 */
namespace ApplicantApp.Services.ApiModels.General
{
    public class GetWorkTypesRequestModel
    {
    }
}
