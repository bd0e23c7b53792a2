/*
 * Identifies one applicant language record by its Guid for the detail request.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
   public class GetApplicantLanguageInfoDetailRequestModel
    {
        public Guid ApplicantLanguageInfoId { get; set; }
    }
}
