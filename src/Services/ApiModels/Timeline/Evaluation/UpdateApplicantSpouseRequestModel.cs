/*
 * Request sending the spouse's name and surname and two flags that are false unless set.
 */
namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class UpdateApplicantSpouseRequestModel
    {
        public string SpouseName { get; set; }

        public string SpouseSurname { get; set; }

        public bool IsSpouseWorking { get; set; }

        public bool IsSpouseWelvetoEmployee { get; set; }
    }
}
