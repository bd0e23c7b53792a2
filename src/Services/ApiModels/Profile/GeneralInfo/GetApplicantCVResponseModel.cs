/*
 * Response listing the applicant's CV documents; each ApplicantDocumentItemModel holds a Guid, a
 * name, a MIME type, a URL and the document body as a string.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class GetApplicantCVResponseModel : BaseResponseModel
    {
        #region Constructors

        public GetApplicantCVResponseModel()
        {
            // The list starts empty, not null, so callers can iterate it unless a setter assigns
            // null.
            Documents = new List<ApplicantDocumentItemModel>();
        }

        #endregion

        #region Properties

        public List<ApplicantDocumentItemModel> Documents { get; set; }

        #endregion
    }

    public class ApplicantDocumentItemModel
    {
        #region Properties

        public Guid Id { get; set; }

        public string DocumentName { get; set; }

        public string DocumentBody { get; set; }

        public string MimeType { get; set; }

        public string Url { get; set; }

        #endregion
    }
}
