/*
 * Response that adds one application id to the fields inherited from BaseResponseModel.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class ApplyJobResponseModel : BaseResponseModel
    {
        public Guid ApplicationId { get; set; }
    }
}
