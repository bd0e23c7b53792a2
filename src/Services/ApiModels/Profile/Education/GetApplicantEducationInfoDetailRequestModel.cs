/*
 * Request naming, by Guid, the education record whose full detail is wanted; nothing else is sent.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Education
{
    public class GetApplicantEducationInfoDetailRequestModel 
    {
        #region Contructors

        #endregion

        #region Properties

        public Guid ApplicantEducationInfoId { get; set; }

        #endregion
    }
}
