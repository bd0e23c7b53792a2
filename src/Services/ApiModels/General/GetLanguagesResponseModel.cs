/*
 * Page of languages with a total count; the constructor starts the list empty.
 */
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetLanguagesResponseModel : BaseResponseModel
    {
        public List<Language> Languages { get; set; }

        public int TotalRecordCount { get; set; }

        public GetLanguagesResponseModel()
        {
            Languages = new List<Language>();
        }
    }

    /// <summary>
    /// Extends LookupItemModel with a code string.
    /// </summary>
    public class Language : LookupItemModel
    {
        public string Code { get; set; }
    }
}
