/*
 * Request payload for editing the mobile phone and the country, city and district references; the
 * three Guids are nullable and may be omitted.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.GeneralInfo
{
    public class UpdateApplicantBasicProfileInfoRequestModel
    {
        #region Constructors

        #endregion

        #region Properties

        public string MobilePhone { get; set; }

        public Guid? CountryId { get; set; }

        public Guid? CityId { get; set; }

        public Guid? DistrictId { get; set; }

        #endregion
    }
}
