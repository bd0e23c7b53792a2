using System;
using System.Collections.Generic;
using ApplicantApp.Pages;

namespace ApplicantApp.ViewModels.Job
{
    /// <summary>
    /// The job list filter that JobSearchPage sends back to the jobs tab. A null audience flag or
    /// city, and an empty work area list, leave that criterion out.
    /// </summary>
    public class JobFilter
    {
        public Guid? CityId { get; set; }
        public bool? IsStudent { get; set; }
        public bool? IsNewGraduate { get; set; }
        public bool? IsProfessional { get; set; }
        public List<LookupItemModel> WorkAreas { get; set; }
    }
}
