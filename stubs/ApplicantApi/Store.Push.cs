// Stand-in for the applicant API server's database: the operating system of each push token.
using System.Collections.Generic;

namespace ApplicantApi
{
    public partial class Applicant
    {
        /// <summary>
        /// The operating system each of PushTokens was sent from, by token.
        /// </summary>
        public Dictionary<string, string> PushTokenSystems { get; set; } = new Dictionary<string, string>();
    }
}
