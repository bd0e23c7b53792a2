/*
 * Sends certification Guids and free-text other certifications. Neither list is created here, so
 * an unset list is sent as null.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
   public class ModifyApplicantCertificationsRequestModel
    {
        public List<Guid> ApplicantCertifications { get; set; }
        public List<string> ApplicantOtherCertifications { get; set; }
    }
}
