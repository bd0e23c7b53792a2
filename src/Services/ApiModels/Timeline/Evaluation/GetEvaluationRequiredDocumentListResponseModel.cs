/*
 * Response listing evaluation required documents, with the list empty on a new instance; each item
 * adds upload state, required flag, title and order to the lookup fields.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class GetEvaluationRequiredDocumentListResponseModel : BaseResponseModel
    {
        public GetEvaluationRequiredDocumentListResponseModel()
        {
            RequiredDocuments = new List<EvaluationRequiredDocumentItemModel>();
        }

        public List<EvaluationRequiredDocumentItemModel> RequiredDocuments { get; set; }
    }

    public class EvaluationRequiredDocumentItemModel : LookupItemModel
    {
        public Guid DocumentId { get; set; }

        public bool Have { get; set; }

        public string FileName { get; set; }

        public bool IsRequired { get; set; }

        /// <summary>
        /// Hides the inherited Description, so a reference typed as LookupItemModel reads the base
        /// property instead.
        /// </summary>
        public string Description { get; set; }

        public string Title { get; set; }

        public int Order { get; set; }
    }
}
