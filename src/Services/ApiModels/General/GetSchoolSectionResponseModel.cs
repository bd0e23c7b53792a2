/*
 * One page of school sections with a total record count. The constructor starts the list empty, so
 * an empty page is never null.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetSchoolSectionResponseModel : BaseResponseModel
    {
        public List<SchoolSectionItemModel> SchoolsSections { get; set; }

        public GetSchoolSectionResponseModel()
        {
            SchoolsSections = new List<SchoolSectionItemModel>();
        }

        public int TotalRecordCount { get; set; }
    }

    /// <summary>
    /// One school section, identified by its id, with a name and a code.
    /// </summary>
    public class SchoolSectionItemModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
