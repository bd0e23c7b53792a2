/*
 * Request naming the work experience entry to delete through its ApplicantPreviousCompanyId Guid,
 * with nothing else sent.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Experience
{
    public class DeleteApplicantWorkExperienceRequestModel
    {
        #region Constructors

        #endregion

        #region Properties

        public Guid ApplicantPreviousCompanyId { get; set; }

        #endregion
    }
}
