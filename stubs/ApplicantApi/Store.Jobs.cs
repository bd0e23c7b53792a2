// Stand-in for the applicant API server's database: what the job adverts' detail pages show
// beyond the advert itself, where the cities lie, and which adverts each applicant applied to.
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicantApp.Services.ApiModels.Job;

namespace ApplicantApi
{
    public partial class Store
    {
        /// <summary>
        /// The detail page's content of each advert, by the advert's Id.
        /// </summary>
        public Dictionary<Guid, JobAdDetail> JobAdDetails { get; set; } = new Dictionary<Guid, JobAdDetail>();

        /// <summary>
        /// Each city's coordinates ("41.0082", as the app parses them), by the city's Id.
        /// </summary>
        public Dictionary<Guid, CityLocation> CityLocations { get; set; } = new Dictionary<Guid, CityLocation>();

        /// <summary>
        /// The adverts applied to, one record an application.
        /// </summary>
        public List<AppliedJobAd> AppliedJobAds { get; set; } = new List<AppliedJobAd>();

        public JobAd JobAdById(Guid id)
        {
            return JobAds.FirstOrDefault(a => a.Id == id);
        }

        /// <summary>
        /// Whether the applicant applied to the advert: the detail routes hide the apply button.
        /// An application made at run time adds a record to AppliedJobAds; the applications of
        /// the applications tab count too.
        /// </summary>
        public bool HasApplied(Guid applicantId, Guid jobAdId)
        {
            return AppliedJobAds.Any(a => a.ApplicantId == applicantId && a.JobAdId == jobAdId)
                || Applications.Any(a => a.ApplicantId == applicantId && a.JobAdId == jobAdId);
        }
    }

    public class JobAdDetail
    {
        public string VirtualGroup { get; set; }
        /// <summary>
        /// Which sections show (JobAdViewType: 861110000 all, 861110001 no requirements,
        /// 861110002 requirements only).
        /// </summary>
        public int JobAdViewType { get; set; }
        /// <summary>
        /// 2 for an advert for applicants with a disability.
        /// </summary>
        public int ApplicationType { get; set; }
        public string RequirementTitle { get; set; }
        public List<string> Requirements { get; set; } = new List<string>();
        public List<LookupEntry> Qualifications { get; set; } = new List<LookupEntry>();
        public List<string> Bullets { get; set; } = new List<string>();

        public string ResponsibleName { get; set; }
        public string ResponsiblePosition { get; set; }
        /// <summary>
        /// Base64 of the photo.
        /// </summary>
        public string ResponsiblePhoto { get; set; }

        public string ManifestoName { get; set; }
        public string ManifestoDescription { get; set; }
        /// <summary>
        /// Lines under the manifesto; the line holding ManifesDetailWordToLink links to ManifestoUrl,
        /// else to a page of ManifesTitle and the HTML ManifestoModal.
        /// </summary>
        public string ManifesDetails { get; set; }
        public string ManifesDetailWordToLink { get; set; }
        public string ManifesTitle { get; set; }
        public string ManifestoModal { get; set; }
        public string ManifestoUrl { get; set; }

        #region Featured adverts

        public DateTime? ApplicationDeadline { get; set; }
        public bool IsDeactive { get; set; }
        public int PrestigeType { get; set; }
        /// <summary>
        /// Base64 of the mobile picture.
        /// </summary>
        public string Picture { get; set; }
        public string VideoUri { get; set; }
        /// <summary>
        /// The four steps of the timeline.
        /// </summary>
        public List<string> JourneyTitles { get; set; } = new List<string>();
        public List<string> JourneyTexts { get; set; } = new List<string>();
        public List<RelatedBlogItemModel> RelatedBlogs { get; set; } = new List<RelatedBlogItemModel>();

        #endregion
    }

    public class CityLocation
    {
        public string Latitude { get; set; }
        public string Longitude { get; set; }
    }

    public class AppliedJobAd
    {
        public Guid ApplicantId { get; set; }
        public Guid JobAdId { get; set; }
    }
}
