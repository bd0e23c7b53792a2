/*
 * Returns the terms of use as a list of strings, created empty in the constructor so an unassigned
 * field enumerates as nothing.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.LoginRegister
{
    public class GetTermsOfUseResponseModel : BaseResponseModel
    {
        public List<string> TermOfUseList { get; set; }
        public GetTermsOfUseResponseModel()
        {
            TermOfUseList = new List<string>();
        }
    }
}
