/*
 * Returns the career use and privacy policy as a list of strings. The list is created empty so
 * readers can enumerate it without a null check.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class GetCareerUseAndPrivacyPolicyResponseModel : BaseResponseModel
    {
        public List<string> PrivacyPolicyList { get; set; }
        public GetCareerUseAndPrivacyPolicyResponseModel()
        {
            PrivacyPolicyList = new List<string>();
        }
    }
}
