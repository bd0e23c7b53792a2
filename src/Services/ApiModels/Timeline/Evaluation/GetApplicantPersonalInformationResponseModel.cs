/*
 * Response with name, surname, used name and surname, address and a nullable integer marital
 * status; both combination arrays are null unless assigned.
 */
namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class GetApplicantPersonalInformationResponseModel : BaseResponseModel
    {
        public string Name { get; set; }

        public string Surname { get; set; }

        public string UsedName { get; set; }

        public string UsedSurname { get; set; }

        public string Address { get; set; }

        public int? MaritalStatus { get; set; }

        public string[] UsedNameCombinations { get; set; }

        public string[] UsedSurnameCombinations { get; set; }
    }
}
