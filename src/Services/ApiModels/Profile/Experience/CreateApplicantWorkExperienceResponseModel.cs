/*
 * Response to creating a work experience entry, returning the Guid of the new entry on top of its
 * base type.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Experience
{
    public class CreateApplicantWorkExperienceResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        public Guid ApplicantWorkExperienceId { get; set; }

        #endregion
    }
}
