/*
 * Request naming the reference to remove and the application it belongs to.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class DeleteApplicantReferenceRequestModel
    {
        public Guid ApplicantReferenceId { get; set; }
        public Guid ApplicationId { get; set; }
    }
}
