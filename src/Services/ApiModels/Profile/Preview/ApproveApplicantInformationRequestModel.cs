/*
 * Request naming, by ApplicationId, the application whose applicant information is being approved;
 * nothing else is sent.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Preview
{
    public class ApproveApplicantInformationRequestModel
    {
        #region Constructors

        public ApproveApplicantInformationRequestModel()
        {
        }

        #endregion

        #region Properties

        public Guid ApplicationId { get; set; }

        #endregion
    }
}
