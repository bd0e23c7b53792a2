/*
 * Holds the name, surname, email and an integer EducationStatus code sent to subscribe an
 * applicant to job emails.
 */
namespace ApplicantApp.Services.ApiModels.Job
{
    public class CreateApplicantEmailSubscriptionRequestModel
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public int EducationStatus { get; set; }

    }
}
