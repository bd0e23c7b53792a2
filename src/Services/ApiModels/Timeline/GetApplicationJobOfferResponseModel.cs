/*
 * Response describing one job offer: position, level and its tree of level names, working model,
 * pay items with counts and annual figures, compensation types, a total, benefits and an offer
 * type. Each annual figure and the total are carried as given; this class computes none of them.
 * The constructor starts the benefit and level lists empty.
 */
using ApplicantApp.Constants;
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetApplicationJobOfferResponseModel : BaseResponseModel
    {
        public GetApplicationJobOfferResponseModel()
        {
            Benefits = new List<BenefitsItemModel>();

            PositionLevelTree = new List<string>();
        }

        public Guid JobOfferId { get; set; }

        public int? PositionLevelOrder { get; set; }

        public string PositionName { get; set; }

        public string PositionLevel { get; set; }

        public string WorkingModelType { get; set; }

        public List<string> PositionLevelTree { get; set; }

        public int? PerformanceBonusType { get; set; }

        public decimal? GrossSalary { get; set; }

        /// <summary>
        /// A new instance holds 0 here while the nullable amounts start null, so a missing count
        /// and a zero count look the same.
        /// </summary>
        public int SalaryCount { get; set; }

        public decimal? AnnualGrossSalary { get; set; }

        public decimal? Premium { get; set; }

        public int PremiumCount { get; set; }

        public decimal? AnnualPremium { get; set; }

        public CompensationType? LanguageCompensationType { get; set; }

        public decimal? LanguageCompensation { get; set; }

        public decimal? AnnualLanguageCompensation { get; set; }

        public int Degreee { get; set; }

        public CompensationType? CashImdentityType { get; set; }

        public decimal? CashImdentity { get; set; }

        public decimal? AnnualCashImdentity { get; set; }

        public decimal? TotalRevenueAmount { get; set; }

        public string AllInComeText { get; set; }

        public bool HasBES { get; set; }

        public List<BenefitsItemModel> Benefits { get; set; }

        public int OfferType { get; set; }
    }

    public class BenefitsItemModel 
    {
        public string Name { get; set; }

        public string Description { get; set; }
    }
}
