/*
 * Holds the LinkedIn user's id, email, names and access token. It does not inherit
 * BaseResponseModel; instead it carries its own integer status and error message fields.
 */
namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class LinkedinUserInfoModel
    {
        public string Id { get; set; }
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string LinkedInAccessToken { get; set; }


        /// <summary>
        /// IsExist, BaseResponseModelStatus and BaseErrorMessage stand in for a base response, and
        /// the status is a raw int.
        /// </summary>
        public bool IsExist { get; set; }
        public int BaseResponseModelStatus { get; set; }
        public string BaseErrorMessage { get; set; }
    }
}
