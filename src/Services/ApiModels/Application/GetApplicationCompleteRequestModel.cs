/*
 * Request carrying only the id of the job whose application completion is asked about.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class GetApplicationCompleteRequestModel
    {
        public Guid JobId { get; set; }
    }
}
