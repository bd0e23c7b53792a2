/*
 * Returns the bonus as a list of per-period entries, each with a date, an amount and a visibility
 * flag. The constructor creates the list empty so readers need no null check.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Job
{
    public class GetBonusAmountResponseModel : BaseResponseModel
    {
        public List<PremiumByPeriod> PremiumByPeriodList { get; set; }

        public GetBonusAmountResponseModel()
        {
            PremiumByPeriodList = new List<PremiumByPeriod>();
        }
    }

    public class PremiumByPeriod
    {
        public DateTime PeriodDate { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// IsVisible is set per period, so a consumer that displays only visible entries can show
        /// fewer rows than the list holds.
        /// </summary>
        public bool IsVisible { get; set; }
    }
}
