/*
 * Response holding the applicant's emergency contact: name, surname, relation level, a phone
 * number with a country identifier, and a separate phone text field.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class GetApplicantEmergencyContactResponseModel : BaseResponseModel
    {
        public string EmergencyName { get; set; }

        public string EmergencySurname { get; set; }
         
        public string EmergencyPhoneNumber { get; set; }

        public string EmergencyRelationLevel { get; set; }

        public string EmergencyPhoneNumberText { get; set; }

        public Guid CountryId { get; set; }
    }
}
