/*
 * Sends the applicant Guid and the email verification code the user typed for checking.
 */
using Newtonsoft.Json;
using System;

namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class CheckApplicantEmailVerificationCodeRequestModel
    {
        /// <summary>
        /// This property uses System.Guid fully qualified even though System is imported; both
        /// refer to the same type.
        /// </summary>
        [JsonProperty(PropertyName = "ApplicantId")]
        public System.Guid ApplicantId { get; set; }

        [JsonProperty(PropertyName = "EmailVerificationCode")]
        public string EmailVerificationCode { get; set; }
    }
}
