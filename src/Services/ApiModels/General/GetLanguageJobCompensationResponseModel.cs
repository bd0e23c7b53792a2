/*
 * Response listing language compensation bands. Each band carries a name, a decimal score range
 * from MinScore to MaxScore, a salary amount and an integer degree. The constructor starts the
 * list empty.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetLanguageJobCompensationResponseModel : BaseResponseModel
    {
        public List<JobCompensationItemModel> LanguageJobCompensations { get; set; }

        public GetLanguageJobCompensationResponseModel()
        {
            LanguageJobCompensations = new List<JobCompensationItemModel>();
        }
    }

    public class JobCompensationItemModel
    {
        public string Name { get; set; }
        public decimal MinScore { get; set; }
        public decimal MaxScore{ get; set; }
        public decimal SalaryAmount{ get; set; }
        public int Degree { get; set; }
    }
}
