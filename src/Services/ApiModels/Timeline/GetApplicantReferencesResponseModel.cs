/*
 * Response listing an application's references, empty on a new instance; each item, also used by
 * the detail response, holds name, phone, employer, position and country.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetApplicantReferencesResponseModel : BaseResponseModel
    {
        public GetApplicantReferencesResponseModel()
        {
            ReferrerEmployees = new List<ReferrerEmployeeItemModel>();
        }
          
        public List<ReferrerEmployeeItemModel> ReferrerEmployees { get; set; }
    }

    public class ReferrerEmployeeItemModel
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string SurName { get; set; }

        public string CellPhoneCode { get; set; }

        public string CellPhone { get; set; }

        public string CompanyName { get; set; }

        public string Position { get; set; }

        public Guid CountryId { get; set; }

        /// <summary>
        /// Computed on each read, not stored; C# treats a null part as empty text, so Name "A" with
        /// a null SurName gives "A ".
        /// </summary>
        public string Fullname => Name + " " + SurName;

        public string CellPhoneText { get; set; }
    }
}
