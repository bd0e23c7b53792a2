/*
 * Holds the job offer Guid, an amount and a start date; these are the inputs for asking for a
 * bonus breakdown.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Job
{
    public class GetBonusAmountRequestModel
    {
        public Guid JobOfferID { get; set; }
        public decimal Amount { get; set; }
        public DateTime StartJobDate { get; set; }
    }
}
