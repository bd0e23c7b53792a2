/*
 * Response with an applicant's basic contact and location data: email, mobile phone with its code,
 * gender, photo and handicapped flags, and country, city and district lookups.
 */
namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class GetApplicantBasicProfileInfosResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        public string Email { get; set; }

        public string MobilePhone { get; set; }

        public string PhoneCode { get; set; }

        /// <summary>
        /// Gender is a plain int code, so an unset value reads 0.
        /// </summary>
        public int Gender { get; set; }

        public bool HasProfilePhoto { get; set; }

        public bool Handicapped { get; set; }

        public LookupItemModel Country { get; set; }

        public LookupItemModel City { get; set; }

        public LookupItemModel District { get; set; }

        #endregion
    }
}
