/*
 * Response to creating an education record, returning the Guid assigned to the new record on top
 * of its base type.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Education
{
    public class CreateApplicantEducationInfoResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        public Guid ApplicantEducationInfoId { get; set; }

        #endregion
    }
}
