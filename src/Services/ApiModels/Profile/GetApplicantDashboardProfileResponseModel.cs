/*
 * Response with summary profile data: photo, names, completion ratio, last update and deficiency
 * texts, two flags, and a list of DeficiencyItemModel entries that each pair a text with an int
 * stage.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Profile
{
    public class GetApplicantDashboardProfileResponseModel : BaseResponseModel
    {
        #region Constructors

        public GetApplicantDashboardProfileResponseModel()
        {
            // The deficiency list starts empty, not null, so it can be iterated at once unless a
            // setter assigns null.
            DeficiencyInfoList = new List<DeficiencyItemModel>();
        }

        #endregion

        #region Properties

        public string ProfilePhoto { get; set; }

        public string DeficiencyInfo { get; set; }

        public DateTime LastUpdatedDate { get; set; }

        public int CompletedRatio { get; set; }

        public string FullName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string DeficiencyInfoText { get; set; }

        public string LastUpdatedText { get; set; }

        public bool CheckApplicantApprovedInformation { get; set; }

        public bool LinkedInDefaultPassword { get; set; }

        public List<DeficiencyItemModel> DeficiencyInfoList { get; set; }

        #endregion
    }

    /// <summary>
    /// DeficiencyItemModel is also used by the deficiency info and profile preview responses.
    /// </summary>
    public class DeficiencyItemModel
    {
        #region Properties

        public string Text { get; set; }

        public int Stage { get; set; }

        #endregion
    }
}
