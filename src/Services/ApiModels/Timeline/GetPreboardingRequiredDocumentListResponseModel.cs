/*
 * Response listing preboarding required documents, empty on a new instance; each item adds a
 * document identifier, a presence flag and a file name to the lookup fields.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetPreboardingRequiredDocumentListResponseModel : BaseResponseModel
    {
        public GetPreboardingRequiredDocumentListResponseModel()
        {
            RequiredDocuments = new List<ApplicationRequiredDocumentItemModel>();
        }

        public List<ApplicationRequiredDocumentItemModel> RequiredDocuments { get; set; }
    }

    public class ApplicationRequiredDocumentItemModel : LookupItemModel
    {
        public Guid DocumentId { get; set; }

        public bool Have { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// Hides the inherited Description, so code typed as LookupItemModel reads the base
        /// property instead.
        /// </summary>
        public string Description { get; set; }
    }
}
