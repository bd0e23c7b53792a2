/*
 * Carries everything a job detail screen reads: the title, work type, manifesto texts, the
 * responsible person, definitions, bullets, locations, qualifications and related jobs. Several
 * values arrive in two forms, a single string beside a list, such as JobDefinition with
 * JobDefinitionList and Bullet with BulletList. Cities appear both as plain names and as
 * CityItemModel entries with coordinates. The constructor creates six of the lists empty;
 * WorkingModelTypePicture is not among them.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Job
{
    public class GetJobDetailResponseModel : BaseResponseModel
    {
        public Guid JobId { get; set; }
        public string JobAdTitle { get; set; }
        public string VirtualGroup { get; set; }
        public string WorkType { get; set; }
        /// <summary>
        /// Cities holds plain names, while CitiesModelList holds richer entries with coordinates
        /// and a district; the two lists are separate properties.
        /// </summary>
        public List<string> Cities { get; set; }
        /// <summary>
        /// This flag is sent alongside the manifesto name, so a consumer can check it before
        /// showing the name.
        /// </summary>
        public bool DisplayJobADManifestoName { get; set; }
        public string JobADManifestoName { get; set; }
        public string JobADManifestoDescription { get; set; }

        public string JobAdResponsibleName { get; set; }
        public string JobAdResponsiblePosition { get; set; }
        /// <summary>
        /// The responsible person's photo comes as two separate strings, ProfilePhoto and PhotoURL,
        /// and the code does not convert between them.
        /// </summary>
        public string JobAdResponsibleProfilePhoto { get; set; }
        public string JobAdResponsiblePhotoURL { get; set; }
        public string JobRequirementTitle { get; set; }
        public string JobDefinition { get; set; }
        public List<string> JobDefinitionList { get; set; }
        /// <summary>
        /// Latitude and Longitude are strings, so any map use must parse them; a failed parse has
        /// to be handled by the caller.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string CityCode { get; set; }
        public string JobSubTitle { get; set; }
        public List<CityItemModel> CitiesModelList { get; set; }
        public List<JobQualificationItemModel> JobQualificationsList { get; set; }
        public string Bullet { get; set; }

        public List<string> BulletList { get; set; }

        public List<RelatedJobItemModel> RelatedJobs { get; set; }
        public bool IsApplied { get; set; }
        /// <summary>
        /// ApplicationType and JobAdViewType are raw integer codes with no enum in this model.
        /// </summary>
        public int ApplicationType { get; set; }

        public int JobAdViewType { get; set; }

        /// <summary>
        /// These manifesto fields repeat the set found in the prestige job detail response.
        /// </summary>
        public string ManifesDetails { get; set; }
        public string ManifesDetailWordToLink { get; set; }
        public string ManifesTitle { get; set; }
        public string ManifestoModal { get; set; }
        public string ManifestoUrl { get; set; }
        public string WorkingModelType { get; set; }
        /// <summary>
        /// The constructor does not create this list, so it stays null until it is assigned or
        /// deserialized.
        /// </summary>
        public List<string> WorkingModelTypePicture { get; set; }

        /// <summary>
        /// Creating these six lists up front lets views bind to them without a null check when the
        /// payload leaves them out.
        /// </summary>
        public GetJobDetailResponseModel()
        {
            RelatedJobs = new List<RelatedJobItemModel>();
            JobQualificationsList = new List<JobQualificationItemModel>();
            JobDefinitionList = new List<string>();
            BulletList = new List<string>();
            Cities = new List<string>();
            CitiesModelList = new List<CityItemModel>();
        }
    }

    /// <summary>
    /// Summarizes a related job by its Guid, organization, sectors, an integer work type code and
    /// cities. Sectors and Cities are not initialized here, so they can be null.
    /// </summary>
    public class RelatedJobItemModel
    {
        public Guid JobId { get; set; }
        public string OrganizationName { get; set; }
        public List<string> Sectors { get; set; }
        public int WorkTypeCode { get; set; }
        public List<string> Cities { get; set; }
    }

    public class JobQualificationItemModel
    {
        public Guid QualificationId { get; set; }
        public string QualificationName { get; set; }
    }
    /// <summary>
    /// Latitude and Longitude are strings here too, and District is kept apart from the city name.
    /// </summary>
    public class CityItemModel
    {
        public string Name { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string District { get; set; }
    }
        
}
