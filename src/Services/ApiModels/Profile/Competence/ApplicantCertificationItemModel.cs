/*
 * Pairs a certification Guid with its display name for an applicant's certification entry.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
   public class ApplicantCertificationItemModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
