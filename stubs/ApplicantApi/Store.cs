// Stand-in for the applicant API server's database: the whole state in memory, loaded from the
// seed file (seed.json) when a server starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;

namespace ApplicantApi
{
    /// <summary>
    /// The server's state. The seed file has the same shape as this class.
    /// </summary>
    public partial class Store
    {
        #region Seeded data

        /// <summary>
        /// GetConfigurationVariable values by name (MOBILEVERSION, WEBURL, ...).
        /// </summary>
        public Dictionary<string, string> ConfigurationVariables { get; set; } = new Dictionary<string, string>();

        public BlogPost PrimaryBlogPost { get; set; }

        /// <summary>
        /// Paragraphs of the terms of use and of the privacy policy.
        /// </summary>
        public List<string> TermsOfUse { get; set; } = new List<string>();
        public List<string> PrivacyPolicy { get; set; } = new List<string>();

        /// <summary>
        /// Lookup catalogues by name ("Countries", "Cities", "WorkAreas", "SubWorkAreas", ...).
        /// </summary>
        public Dictionary<string, List<LookupEntry>> Lookups { get; set; } = new Dictionary<string, List<LookupEntry>>();

        public List<JobAd> JobAds { get; set; } = new List<JobAd>();

        public List<Applicant> Applicants { get; set; } = new List<Applicant>();

        /// <summary>
        /// Stand-in for LinkedIn's own accounts: the profile the Linkedin route answers for an id.
        /// </summary>
        public List<LinkedinAccount> LinkedinAccounts { get; set; } = new List<LinkedinAccount>();

        #endregion

        #region Issued at run time

        /// <summary>
        /// Access tokens issued at /token, each mapped to its applicant's Id.
        /// </summary>
        public Dictionary<string, Guid> Tokens { get; set; } = new Dictionary<string, Guid>();

        /// <summary>
        /// LinkedIn access tokens handed out by the Linkedin route, each mapped to a LinkedIn id.
        /// </summary>
        public Dictionary<string, string> LinkedinTokens { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Name and e-mail saved for an Apple ID (GetAppleSignInInfoSave), by Apple ID.
        /// </summary>
        public Dictionary<string, AppleSignInInfo> AppleSignInInfos { get; set; } = new Dictionary<string, AppleSignInInfo>();

        #endregion

        /// <summary>
        /// One request at a time works on the state.
        /// </summary>
        [JsonIgnore]
        public SemaphoreSlim Gate { get; } = new SemaphoreSlim(1, 1);

        public static Store Load(string seedPath)
        {
            return JsonConvert.DeserializeObject<Store>(File.ReadAllText(seedPath));
        }

        public Applicant ApplicantByEmail(string email)
        {
            return Applicants.FirstOrDefault(a => string.Equals(a.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public Applicant ApplicantById(Guid id)
        {
            return Applicants.FirstOrDefault(a => a.Id == id);
        }
    }

    public class BlogPost
    {
        /// <summary>
        /// Base64 of the picture.
        /// </summary>
        public string Picture { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public class LookupEntry
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// The entry it belongs to: a city's country, a district's city, a sub work area's work area.
        /// </summary>
        public Guid? ParentId { get; set; }
        public string Description { get; set; }
    }

    public class JobAd
    {
        /// <summary>
        /// The advert's Id (JobAdId in the app); JobId is the position it advertises.
        /// </summary>
        public Guid Id { get; set; }
        public Guid JobId { get; set; }
        public string Title { get; set; }
        public string Organization { get; set; }
        public List<string> Sectors { get; set; } = new List<string>();
        public string WorkType { get; set; }
        public string WorkingModelType { get; set; }
        public List<Guid> Cities { get; set; } = new List<Guid>();
        public List<Guid> SubWorkAreas { get; set; } = new List<Guid>();
        public bool IsStudent { get; set; }
        public bool IsNewGraduate { get; set; }
        public bool IsProfessional { get; set; }
        /// <summary>
        /// A featured (prestige) advert.
        /// </summary>
        public bool IsPrestige { get; set; }
        public string Description { get; set; }
    }

    public partial class Applicant
    {
        public Guid Id { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// After this date /token answers password_expired; null never expires.
        /// </summary>
        public DateTime? PasswordExpireDate { get; set; }
        public bool EmailVerified { get; set; }
        /// <summary>
        /// The last e-mail verification code sent, and when.
        /// </summary>
        public string EmailVerificationCode { get; set; }
        public DateTime? EmailVerificationCodeDate { get; set; }
        /// <summary>
        /// When the last password-change code was sent.
        /// </summary>
        public DateTime? PasswordChangeCodeDate { get; set; }

        public string Name { get; set; }
        public string Surname { get; set; }
        public string IdentityNo { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string LinkedInId { get; set; }
        public string AppleId { get; set; }
        public bool ECOCDF { get; set; }
        public bool ConsentDeclaration { get; set; }
        public List<string> PushTokens { get; set; } = new List<string>();
    }

    public class LinkedinAccount
    {
        public string Id { get; set; }
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    public class AppleSignInInfo
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
    }
}
