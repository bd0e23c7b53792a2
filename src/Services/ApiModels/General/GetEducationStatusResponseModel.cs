/*
 * Response listing education statuses as picklist items; the constructor starts the list empty, so
 * an empty result is never null.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetEducationStatusResponseModel : BaseResponseModel
    {
        public List<PicklistItemModel> EducationStatus { get; set; }

        public GetEducationStatusResponseModel()
        {
            EducationStatus = new List<PicklistItemModel>();
        }
    }
}
