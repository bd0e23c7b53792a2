/*
 * Response listing work types as pairs of an integer value and a name. The constructor starts the
 * list empty.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetWorkTypesResponseModel : BaseResponseModel
    {
        public List<WorkType> WorkTypes { get; set; }

        public GetWorkTypesResponseModel()
        {
            WorkTypes = new List<WorkType>();
        }
    }

    public class WorkType
    {
        public int Value { get; set; }
        public string Name { get; set; }
    }
}
