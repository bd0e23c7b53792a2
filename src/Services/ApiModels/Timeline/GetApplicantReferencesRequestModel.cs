/*
 * Request naming the application whose references are listed.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetApplicantReferencesRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
