/*
 * Request naming one job by id, with a qualification-edit flag that defaults to false when not
 * sent.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class ApplyJobRequestModel
    {
        public Guid JobId { get; set; }
        public bool IsEditQualification { get; set; }
    }
}
