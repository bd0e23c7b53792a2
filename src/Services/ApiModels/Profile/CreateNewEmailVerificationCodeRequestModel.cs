/*
 * Request naming, by Guid, the applicant for whom a new verification code is requested.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile
{
    public class CreateNewEmailVerificationCodeRequestModel
    {
        #region Properties

        public Guid ApplicantId { get; set; }

        #endregion
    }
}
