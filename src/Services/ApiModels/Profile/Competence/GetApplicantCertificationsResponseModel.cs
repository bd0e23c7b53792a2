/*
 * Response listing an applicant's certifications in two forms: structured
 * ApplicantCertificationItemModel entries and plain string names of other certifications.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
    public class GetApplicantCertificationsResponseModel : BaseResponseModel
    {
        #region Constructors

        public GetApplicantCertificationsResponseModel()
        {
            // Both lists start empty rather than null, so consumers can iterate them at once
            // unless a setter later assigns null.
            ApplicantCertifications = new List<ApplicantCertificationItemModel>();
            ApplicantOtherCertifications = new List<string>();
        }

        #endregion

        #region Properties
        public List<ApplicantCertificationItemModel> ApplicantCertifications { get; set; }

        public List<string> ApplicantOtherCertifications { get; set; }

        #endregion
    }
}
