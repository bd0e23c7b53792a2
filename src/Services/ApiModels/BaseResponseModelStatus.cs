/*
 * Five response statuses numbered 1 to 5, so zero matches no member.
 */
namespace ApplicantApp.Services.ApiModels
{
    public enum BaseResponseModelStatus
    {
        Success = 1,
        Error = 2,
        ModelStateError = 3,
        Authorization = 4,
        ApplicantNotFound = 5,
    }
}
