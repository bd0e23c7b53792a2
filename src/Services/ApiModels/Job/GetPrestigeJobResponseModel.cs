/*
 * Returns the prestige jobs for a listing, created empty in the constructor so an unassigned field
 * yields no items. Each item repeats much of the detail response: a title, a description, the
 * deadline as a nullable date and as text, pictures, a video and four numbered journey pairs. This
 * lets a list view show them before the detail request is made.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Job
{
    public class GetPrestigeJobResponseModel : BaseResponseModel
    {
        public List<PrestigeJobItemModel> PrestigeJobs { get; set; }
        public GetPrestigeJobResponseModel()
        {
            PrestigeJobs = new List<PrestigeJobItemModel>();
        }
    }
    /// <summary>
    /// Each item holds both Id and JobId. JobId is the field whose name matches the Guid that the
    /// prestige detail request takes.
    /// </summary>
    public class PrestigeJobItemModel
    {
        public Guid Id { get; set; }
        public Guid JobId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime? ApplicationDeadline { get; set; }
        public string ApplicationDeadlineText { get; set; }
        public int PrestigeType { get; set; }
        public string PrimeJobBigPictureUri { get; set; }
        public string PrimeJobSmallPictureUri { get; set; }
        public string PrimeJobMobilePictureUri { get; set; }
        public string PrimeJobVideoUri { get; set; }
        /// <summary>
        /// The journey fields are four fixed title and text pairs, numbered 1 to 4 with matching
        /// indices.
        /// </summary>
        public string JourneyTitle1 { get; set; }
        public string JourneyTitle2 { get; set; }
        public string JourneyTitle3 { get; set; }
        public string JourneyTitle4 { get; set; }
        public string JourneyText1 { get; set; }
        public string JourneyText2 { get; set; }
        public string JourneyText3 { get; set; }
        public string JourneyText4 { get; set; }

        /// <summary>
        /// Only three manifesto fields appear here, fewer than the detail response carries.
        /// </summary>
        public string ManifesDetails { get; set; }
        public string ManifestoModal { get; set; }
        public string ManifestoUrl { get; set; }
    }
}
