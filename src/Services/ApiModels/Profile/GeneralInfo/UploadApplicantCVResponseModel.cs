/*
 * Response to a CV upload, returning the AnnotationId that the CV delete request takes.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class UploadApplicantCVResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        public Guid AnnotationId { get; set; }

        #endregion
    }
}
