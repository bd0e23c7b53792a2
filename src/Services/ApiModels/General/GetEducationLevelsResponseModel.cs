/*
 * Response listing education levels as picklist items; the constructor starts the list empty, so
 * an empty result is never null.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetEducationLevelsResponseModel : BaseResponseModel
    {
        public List<PicklistItemModel> EducationLevels { get; set; }

        public GetEducationLevelsResponseModel()
        {
            EducationLevels = new List<PicklistItemModel>();
        }
    }
}
