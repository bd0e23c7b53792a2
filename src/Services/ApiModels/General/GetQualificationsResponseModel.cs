/*
 * Page of qualifications as lookup items with a total count; the constructor starts the list
 * empty, so an empty page is never null.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetQualificationsResponseModel : BaseResponseModel
    {
        public List<LookupItemModel> Qualifications { get; set; }
        public int TotalRecordCount { get; set; }


        public GetQualificationsResponseModel()
        {
            Qualifications = new List<LookupItemModel>();
        }
    }
}
