/*
 * Wraps the blood group options as picklist items. The constructor creates the list empty so
 * readers need no null check unless something later assigns null.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetBloodGroupTypesResponseModel : BaseResponseModel
    {
       
        public List<PicklistItemModel> BloodGroupTypes { get; set; }
        public GetBloodGroupTypesResponseModel()
        {
            BloodGroupTypes = new List<PicklistItemModel>();
        }
    }
}
