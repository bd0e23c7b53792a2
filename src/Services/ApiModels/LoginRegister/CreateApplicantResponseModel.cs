/*
 * Returns the new applicant's Guid, a LinkedIn access token and a CreateApplicantResults value,
 * each under a fixed JSON name.
 */
using ApplicantApp.Constants;
using Newtonsoft.Json;
using System;

namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class CreateApplicantResponseModel : BaseResponseModel
    {
        [JsonProperty(PropertyName = "ApplicantId")]
        public Guid ApplicantId { get; set; }
        /// <summary>
        /// The LinkedIn token comes back in this response, separate from the token request model.
        /// </summary>
        [JsonProperty(PropertyName = "LinkedInAccessToken")]
        public string LinkedInAccessToken { get; set; }
        [JsonProperty(PropertyName = "CreateApplicantResult")]
        public CreateApplicantResults CreateApplicantResult { get; set; }
       
                
    }
}
