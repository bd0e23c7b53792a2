/*
 * Request naming, by Guid, the work experience entry whose detail is wanted; nothing else is sent.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Experience
{
    public class GetApplicantWorkExperienceDetailRequestModel
    {
        #region Constructors

        #endregion

        #region Properties

        public Guid ApplicantWorkExperienceId { get; set; }

        #endregion
    }
}
