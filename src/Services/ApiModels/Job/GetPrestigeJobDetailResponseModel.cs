/*
 * Carries the full content of a prestige job detail: the title, short description, deadline,
 * responsible person, picture and video URIs, four numbered journey title and text pairs,
 * manifesto texts and related blogs. Only RelatedBlogs is created in the constructor; every other
 * reference field stays null until set.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Job
{
    public class GetPrestigeJobDetailResponseModel : BaseResponseModel
    {
        public string JobADTitle { get; set; }
        public string JobAdSmallDesciption { get; set; }
        /// <summary>
        /// The deadline comes both as a nullable date and as ready-made text in
        /// ApplicationDeadlineText; the model keeps the two independent.
        /// </summary>
        public DateTime? LastApplicationDate { get; set; }
        public bool IsDeactive { get; set; }
        public string ApplicationDeadlineText { get; set; }
        public string JobADManifestoName { get; set; }
        public string JobADManifestoDescription { get; set; }
        public string JobADResponsible { get; set; }
        public string JobADResponsiblePosition { get; set; }
        public string JobADResponsibleProfilePhoto { get; set; }
        public bool IsApplied { get; set; }
        public int ApplicationType { get; set; }
        /// <summary>
        /// PrestigeType and ApplicationType are raw integer codes.
        /// </summary>
        public int PrestigeType { get; set; }
        public string PrimeJobBigPictureUri { get; set; }
        public string PrimeJobSmallPictureUri { get; set; }
        public string PrimeJobMobilePictureUri { get; set; }
        public string PrimeJobVideoUri { get; set; }
        /// <summary>
        /// The journey content is a fixed set of four slots, so JourneyTitle1 pairs with
        /// JourneyText1, and so on up to 4. Adding a fifth step means adding properties here.
        /// </summary>
        public string JourneyTitle1 { get; set; }
        public string JourneyTitle2 { get; set; }
        public string JourneyTitle3 { get; set; }
        public string JourneyTitle4 { get; set; }
        public string JourneyText1 { get; set; }
        public string JourneyText2 { get; set; }
        public string JourneyText3 { get; set; }
        public string JourneyText4 { get; set; }


        public string ManifesDetails { get; set; }
        public string ManifesDetailWordToLink { get; set; }
        public string ManifesTitle { get; set; }
        public string ManifestoModal { get; set; }
        public string ManifestoUrl { get; set; }

        /// <summary>
        /// Related blogs are the only list here and are created empty by the constructor.
        /// </summary>
        public List<RelatedBlogItemModel> RelatedBlogs { get; set; }
        public GetPrestigeJobDetailResponseModel()
        {
            RelatedBlogs = new List<RelatedBlogItemModel>();
        }
    }

    /// <summary>
    /// A blog entry has its image both as BlogImage and as BlogImageUrl, and a link in BlogURL next
    /// to its Guid.
    /// </summary>
    public class RelatedBlogItemModel
    {
        public string Subject { get; set; }
        public string Description { get; set; }
        public Guid BlogEntryId { get; set; }
        public string BlogURL { get; set; }
        public string BlogImage { get; set; }
        public string BlogImageUrl { get; set; }
        public string RelatedJobBlogDetail { get; set; }
    }
}
