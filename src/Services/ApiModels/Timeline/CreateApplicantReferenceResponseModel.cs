/*
 * Response returning the identifier assigned to the newly created reference.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class CreateApplicantReferenceResponseModel : BaseResponseModel
    {
        public Guid ApplicantReferrerId { get; set; }
    }
}
