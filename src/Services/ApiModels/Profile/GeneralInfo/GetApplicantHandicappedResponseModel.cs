/*
 * Response with handicapped reasons as lookups, free-text other reasons and a percentage; no
 * constructor creates the two lists, so they stay null until assigned.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class GetApplicantHandicappedResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        public List<LookupItemModel> HandicappedReasonList { get; set; }

        public List<string> HandicappedOtherReason { get; set; }

        //% int
        public int HandicappedPercentage { get; set; }

        #endregion
    }
}
