/*
 * Request with new business card details; the country and phone flag are nullable, so each can be
 * left unset as null.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class UpdateApplicantBusinessCardRequestModel
    {
        public Guid ApplicationId { get; set; }

        public string Name { get; set; }

        public string Surname { get; set; }

        public Guid? CountryId { get; set; }

        public string CellPhone { get; set; }

        public bool? UsePhoneOnBusinessCard { get; set; }
    }
}
