/*
 * Request payload setting the military status and an optional delay month and year, all nullable
 * ints, the same three fields the status response returns.
 */
namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class UpdateApplicantMilitaryStatusRequestModel
    {
        #region Constructors

        public UpdateApplicantMilitaryStatusRequestModel()
        {
        }

        #endregion

        #region Properties

        public int? MilitaryStatus { get; set; }

        public int? MilitaryDelayMonth { get; set; }

        public int? MilitaryDelayYear { get; set; }

        #endregion
    }
}
