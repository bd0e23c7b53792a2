/*
 * Response to a password-change verification code request, holding an integer result code and an
 * applicant Guid.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile
{
    public class CreateEmailVerificationCodeForPasswordChangeResponseModel : BaseResponseModel
    {
        #region Properties

        public int CreateEmailVerificationCodeForPasswordChangeResult { get; set; }

        public Guid ApplicantId { get; set; }

        #endregion
    }
}
