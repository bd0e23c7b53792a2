/*
 * Request naming, by Guid, the single education record to delete, with no other data attached.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Education
{
    public class DeleteApplicantEducationInfoRequestModel
    {
        #region Constructors

        #endregion

        #region Properties

        public Guid ApplicantEducationInfoId { get; set; }

        #endregion
    }
}
