/*
 * Response listing work areas as a two-level tree, with each area holding its own sub work areas.
 * Both constructors start their lists empty, so an area with no sub areas carries an empty list.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetJobWorkAreasResponseModel : BaseResponseModel
    {
        public List<WorkAreaItemModel> JobWorkAreas { get; set; }

        public GetJobWorkAreasResponseModel()
        {
            JobWorkAreas = new List<WorkAreaItemModel>();
        }
    }

    public class WorkAreaItemModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public List<LookupItemModel> SubWorkAreas { get; set; }

        public WorkAreaItemModel()
        {
            SubWorkAreas = new List<LookupItemModel>();
        }
    }
}
