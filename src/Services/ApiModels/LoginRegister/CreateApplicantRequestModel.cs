/*
 * Holds the registration payload: credentials, a name, a birth date, an identity number, optional
 * LinkedIn and Apple identifiers, and two consent flags. The JsonProperty attributes pin each wire
 * name to the C# name, so renaming a property leaves the JSON unchanged. ConfirmPassword has no
 * stored value and always mirrors Password.
 */
using Newtonsoft.Json;
using System;

namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class CreateApplicantRequestModel
    {
        [JsonProperty(PropertyName = "Email")]
        public string Email { get; set; }
        [JsonProperty(PropertyName = "Password")]
        public string Password { get; set; }
        /// <summary>
        /// This property is read-only and returns Password, so the serialized confirmation always
        /// equals the password; for example, Password "abc" sends "abc" for both. It has no setter,
        /// so deserialization does not write to it.
        /// </summary>
        [JsonProperty(PropertyName = "ConfirmPassword")]
        public string ConfirmPassword { get { return Password; } }
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "Surname")]
        public string Surname { get; set; }
        /// <summary>
        /// DateOfBirth is a non-nullable DateTime, so an unset value is still serialized as a date.
        /// </summary>
        [JsonProperty(PropertyName = "DateOfBirth")]
        public DateTime DateOfBirth { get; set; }
        [JsonProperty(PropertyName = "IdentityNo")]
        public string IdentityNo { get; set; }
        [JsonProperty(PropertyName = "LinkedInId")]
        public string LinkedInId { get; set; }
        [JsonProperty(PropertyName = "AppleId")]
        public string AppleId { get; set; }
        /// <summary>
        /// ECOCDF and ConsentDeclaration are plain bools, so each is sent as true or false and
        /// cannot be omitted.
        /// </summary>
        [JsonProperty(PropertyName = "ECOCDF")]
        public bool ECOCDF { get; set; }
        [JsonProperty(PropertyName = "ConsentDeclaration")]
        public bool ConsentDeclaration { get; set; }
    }
}
