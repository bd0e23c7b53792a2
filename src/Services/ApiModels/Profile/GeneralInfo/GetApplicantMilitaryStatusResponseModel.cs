/*
 * Response with military status as a nullable int code, an optional delay month, year and date,
 * and two text fields.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class GetApplicantMilitaryStatusResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        public int? MilitaryStatus { get; set; }

        public int? MilitaryDelayMonth { get; set; }

        public int? MilitaryDelayYear { get; set; }

        public string MilitaryStatusText { get; set; }

        public string MilitaryDemobilizedText { get; set; }

        public DateTime? MilitaryDelayDate { get; set; }

        #endregion
    }
}
