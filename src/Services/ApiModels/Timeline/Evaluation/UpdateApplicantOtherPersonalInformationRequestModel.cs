/*
 * Request sending further personal details; each nullable field can be left null, and it carries
 * none of the text fields the matching response has.
 */
namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class UpdateApplicantOtherPersonalInformationRequestModel
    {
        public string CriticalIlnessDescription { get; set; }

        public bool? HasAnyCriticalIlness { get; set; }

        public int? BloodType { get; set; }

        public bool? IsRetired { get; set; }

        public bool? HasMandotaryDuty { get; set; }
         
        public bool? ConvictedPreviously { get; set; }
    }
}
