/*
 * Request payload for changing handicapped data: an optional percentage, reason Guids and
 * free-text other reasons.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class ModifyApplicantHandicappedRequestModel
    {
        #region Constructors

        public ModifyApplicantHandicappedRequestModel()
        {
            // Both lists start empty, so a request built without adding items sends empty lists,
            // not null.
            HandicappedReasonList = new List<Guid>();
            HandicappedOtherReasonList = new List<string>();
        }

        #endregion

        #region Properties

        //% int
        public int? HandicappedPercent { get; set; }

        public List<Guid> HandicappedReasonList { get; set; }

        public List<string> HandicappedOtherReasonList { get; set; }

        #endregion
    }
}
