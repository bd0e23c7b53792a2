/*
 * Request naming the application whose table picture is fetched.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetApplicantTablePictureRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
