/*
 * Page of language certifications with a total count. No constructor is defined, so the list stays
 * null until assigned.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetLanguageCertificationsResponseModel : BaseResponseModel
    {
        public List<LookupItemModel> LanguageCertifications { get; set; }

        public int TotalRecordCount { get; set; }
    }
}
