/*
 * Request naming, by Guid, the one language record to delete; it carries nothing else.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
    public class DeleteApplicantLanguageInfoRequestModel
    {
        #region Constructors
        #endregion

        #region Properties

        public Guid ApplicantLanguageInfoId { get; set; }

        #endregion
    }
}
