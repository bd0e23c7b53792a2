/*
 * Holds the job search filters and paging. The three nullable profile flags and GetDescription can
 * be left null to mean unset, which differs from false. Cities and SubWorkAreas are each a single
 * string, not a list, so any multiple selection must be packed into one value.
 */
namespace ApplicantApp.Services.ApiModels.Job
{
    public class GetJobsBySearchRequestModel
    {
        public int PageCount { get; set; }
        public int PageNumber { get; set; }
        /// <summary>
        /// IsAllCitiesSelected is a plain bool, so it is always sent as true or false even when
        /// Cities is also filled.
        /// </summary>
        public bool IsAllCitiesSelected { get; set; }

        public bool? IsStudent { get; set; }
        public bool? IsNewGraduated { get; set; }
        public bool? IsProfessional { get; set; }
        public string SearchKey { get; set; }
        public string Cities { get; set; }
        public string SubWorkAreas { get; set; }
        public bool? GetDescription { get; set; }
    }
}
