/*
 * Response holding further personal details; each nullable flag keeps null, meaning no value,
 * apart from false, and has a string field of the same name ending in Text.
 */
namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class GetApplicantOtherPersonalInformationResponseModel : BaseResponseModel
    {
        public string CriticalIlnessDescription { get; set; }

        public bool? HasAnyCriticalIlness { get; set; }

        /// <summary>
        /// An integer code; BloodGroup and BloodGroupText are separate strings not derived from it
        /// here.
        /// </summary>
        public int? BloodType { get; set; }

        public string BloodGroup { get; set; }

        public bool? IsRetired { get; set; }

        public bool? HasMandotaryDuty { get; set; }
         
        public bool? ConvictedPreviously { get; set; }

        public string IsRetiredText { get; set; }

        public string HasAnyCriticalIlnessText { get; set; }

        public string BloodGroupText { get; set; }

        public string ConvictedPreviouslyText { get; set; }

        public string HasMandotaryDutyText { get; set; }
    }
}
