/*
 * Identifies the job whose detail is requested by its Guid alone.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Job
{
    public class GetJobDetailRequestModel
    {
        public Guid JobId { get; set; }
    }
}
