/*
 * Response listing passed applied jobs, reusing AppliedJobItemModel from the applied-jobs
 * response; the constructor starts the list empty.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class GetPassedAppliedJobsResponseModel : BaseResponseModel
    {
        public List<AppliedJobItemModel> PassedAppliedJobs { get; set; }

        public GetPassedAppliedJobsResponseModel()
        {
            PassedAppliedJobs = new List<AppliedJobItemModel>();
        }
    }
}
