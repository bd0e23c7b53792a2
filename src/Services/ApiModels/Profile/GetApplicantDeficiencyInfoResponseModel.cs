/*
 * Response with deficiency summary texts, a completion ratio, a handicapped-reasons flag and a
 * list of DeficiencyItemModel entries.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Profile
{
    public class GetApplicantDeficiencyInfoResponseModel : BaseResponseModel 
    {
        #region Constructors

        public GetApplicantDeficiencyInfoResponseModel()
        {
            // The list starts empty, not null, unless a setter assigns null.
            DeficiencyList = new List<DeficiencyItemModel>();
        }

        #endregion

        #region Properties

        public string DeficiencyInfo { get; set; }

        public int CompletedRatio { get; set; }

        public string DeficiencyInfoText { get; set; }

        public bool HasHandicappedReasons { get; set; }

        public List<DeficiencyItemModel> DeficiencyList { get; set; }

        #endregion
    }
}
