/*
 * Response listing, for each int stage number, whether that stage is completed, as
 * StageStatusItemModel pairs.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Profile
{
    public class GetStagesCompletedStatusResponseModel : BaseResponseModel
    {
        #region Constructors

        public GetStagesCompletedStatusResponseModel()
        {
            // The list starts empty, not null, so consumers can iterate it unless a setter assigns
            // null.
            StageStatus = new List<StageStatusItemModel>();
        }

        #endregion

        #region Properties

        public List<StageStatusItemModel> StageStatus { get; set; }

        #endregion
    }

    public class StageStatusItemModel
    {
        #region Constructors

        #endregion

        #region Properties

        public int Stage { get; set; }

        public bool IsCompleted { get; set; }

        #endregion
    }
}
