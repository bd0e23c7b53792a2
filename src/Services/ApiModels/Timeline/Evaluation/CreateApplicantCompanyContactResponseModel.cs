/*
 * Response returning the identifier of the newly added company contact.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class CreateApplicantCompanyContactResponseModel : BaseResponseModel
    {
        public Guid CompanyContactId { get; set; }
    }
}
