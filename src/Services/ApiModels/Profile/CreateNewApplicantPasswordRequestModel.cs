/*
 * Request for setting a new password: the applicant Guid, the new password entered twice and the
 * email verification code, all sent together in one payload.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile
{
    public class CreateNewApplicantPasswordRequestModel
    {
        #region Constructors

        public CreateNewApplicantPasswordRequestModel()
        {
            
        }

        #endregion

        #region Properties

        public Guid ApplicantId { get; set; }

        public string NewPassword { get; set; }

        public string ConfirmNewPassword { get; set; }

        public string EmailVerificationCode { get; set; }

        #endregion
    }
}
