/*
 * Response with the spouse's name and surname and two flags that are false on a new instance.
 */
namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class GetApplicantSpouseResponseModel : BaseResponseModel
    {
        public string SpouseName { get; set; }

        public string SpouseSurname { get; set; }

        public bool IsSpouseWorking { get; set; }

        public bool IsSpouseWelvetoEmployee { get; set; }
    }
}
