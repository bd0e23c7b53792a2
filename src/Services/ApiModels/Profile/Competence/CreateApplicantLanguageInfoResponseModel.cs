/*
 * Response to creating a language record, returning the Guid of the new record on top of its base
 * type.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Profile.Competence
{
    public class CreateApplicantLanguageInfoResponseModel : BaseResponseModel
    {
        #region Constructors

        #endregion

        #region Properties

        public Guid ApplicantLanguageInfoId { get; set; }

        #endregion
    }
}
