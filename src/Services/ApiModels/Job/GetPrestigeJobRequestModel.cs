/*
 * Holds the three nullable profile flags for listing prestige jobs; a null flag is sent as unset
 * rather than false.
 */
namespace ApplicantApp.Services.ApiModels.Job
{
    public class GetPrestigeJobRequestModel
    {
        public bool? IsStudent { get; set; }
        public bool? IsNewGraduated { get; set; }
        public bool? IsProfessional { get; set; }
    }
}
