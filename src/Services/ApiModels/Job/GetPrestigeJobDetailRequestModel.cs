/*
 * Identifies a prestige job by its Guid for the detail request.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Job
{
    public class GetPrestigeJobDetailRequestModel
    {
        public Guid JobId { get; set; }
    }
}
