/*
 * Response listing handicap reasons as lookup items; the constructor starts the list empty, so an
 * empty result is never null.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetHandicappedReasonsResponseModel : BaseResponseModel
    {
        public List<LookupItemModel> HandicappedReasons { get; set; }


        public GetHandicappedReasonsResponseModel()
        {
            HandicappedReasons = new List<LookupItemModel>();
        }
    }
}
