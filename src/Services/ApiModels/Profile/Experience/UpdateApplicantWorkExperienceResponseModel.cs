namespace ApplicantApp.Services.ApiModels.Profile.Experience
{
    public class UpdateApplicantWorkExperienceResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        #endregion
    }
}
