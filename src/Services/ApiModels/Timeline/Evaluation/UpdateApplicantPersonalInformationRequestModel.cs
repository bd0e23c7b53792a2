/*
 * Request that sends a new name, surname and address for the applicant.
 */
namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class UpdateApplicantPersonalInformationRequestModel
    {
        public string Name { get; set; }

        public string Surname { get; set; }

        public string Address { get; set; }
    }
}
