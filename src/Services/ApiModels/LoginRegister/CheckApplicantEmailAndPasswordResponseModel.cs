/*
 * Returns an email existence status, the applicant Guid and the date the account was closed.
 * AccountClosedDate is a non-nullable DateTime, so it always has a value even when no closure
 * applies.
 */
using ApplicantApp.Constants;
using Newtonsoft.Json;
using System;

namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class CheckApplicantEmailAndPasswordResponseModel : BaseResponseModel
    {
        public CheckEmailExistingStatus CheckEmailExistingStatus { get; set; }
        public Guid ApplicantId { get; set; }
        public DateTime AccountClosedDate { get; set; }
    }
}
