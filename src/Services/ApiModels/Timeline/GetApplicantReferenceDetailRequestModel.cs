/*
 * Request naming one reference and its application for a detail lookup.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetApplicantReferenceDetailRequestModel
    {
        public Guid ApplicantReferenceId { get; set; }

        public Guid ApplicationId { get; set; }
    }
}
