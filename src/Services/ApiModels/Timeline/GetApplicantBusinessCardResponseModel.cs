/*
 * Response with business card details: name, surname, a mobile phone in code, number and text
 * forms, a country identifier, and flags for showing the phone and for approval.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetApplicantBusinessCardResponseModel : BaseResponseModel
    {
        public string Name { get; set; }

        public string Surname { get; set; }

        public string MobilePhone { get; set; }

        public string PhoneCode { get; set; }

        public string MobilePhoneText { get; set; }

        public bool UsePhoneOnBusinessCard { get; set; }

        public bool IsBusinessCardApproved { get; set; }

        public string UsePhoneOnBusinessCardText { get; set; }

        public Guid CountryId { get; set; }
    }
}
