/*
 * Request naming by AnnotationId the CV to delete, the same Guid that the CV upload response
 * returns.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class DeleteApplicantCVRequestModel
    {
        #region Constructors

        public DeleteApplicantCVRequestModel()
        {
        }

        #endregion

        #region Properties

        public Guid AnnotationId { get; set; }

        #endregion
    }
}
