/*
 * Returns certifications as lookup items plus a separately set TotalRecordCount. The list starts
 * empty, so a response that leaves it unassigned still enumerates safely.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetCertificationsResponseModel : BaseResponseModel
    {
        public List<LookupItemModel> Certifications { get; set; }
        public GetCertificationsResponseModel()
        {
            Certifications = new List<LookupItemModel>();
        }
        public int TotalRecordCount { get; set; }
    }
}
