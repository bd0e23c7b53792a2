/*
 * Request that sets the emergency contact's name, surname, relation level and phone number, plus a
 * country identifier.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class UpdateApplicantEmergencyContactRequestModel
    {
        public string EmergencyName { get; set; }

        public string EmergencySurname { get; set; }

        public string EmergencyPhoneNumber { get; set; }
         
        public Guid CountryId { get; set; }
         
        public string EmergencyRelationLevel { get; set; }
    }
}
