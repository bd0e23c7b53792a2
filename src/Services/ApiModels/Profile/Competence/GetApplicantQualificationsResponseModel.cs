/*
 * Returns the applicant's qualifications with scores, other qualifications as free text, and an
 * application Guid. The constructor creates both lists empty so readers can enumerate them without
 * a null check.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
   public class GetApplicantQualificationsResponseModel : BaseResponseModel
   {
        public List<ApplicantQualificationItemModel> ApplicantQualifications { get; set; }
        public List<string> ApplicantOtherQualifications { get; set; }
        public Guid ApplicationID { get; set; }

        public GetApplicantQualificationsResponseModel()
        {
            ApplicantQualifications = new List<ApplicantQualificationItemModel>();
            ApplicantOtherQualifications = new List<string>();
        }
    }
    /// <summary>
    /// Score is a nullable decimal here, while the modify request sends an int, so any round trip
    /// through the two models needs a conversion.
    /// </summary>
    public class ApplicantQualificationItemModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public decimal? Score { get; set; }
        public bool HasApplication { get; set; }
    }
}
