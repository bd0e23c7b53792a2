/*
 * Response to a CV status query, holding one IsActive flag that the CV status update request also
 * sets.
 */
namespace ApplicantApp.Services.ApiModels.Profile
{
    public class GetApplicantCVStatusResponseModel : BaseResponseModel
    {
        #region Constructors

        public GetApplicantCVStatusResponseModel()
        {
        }

        #endregion

        #region Properties

        public bool IsActive { get; set; }

        #endregion
    }
}
