/*
 * One page of schools with a total record count. The constructor starts the list empty, so an
 * empty page is never null.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetSchoolsResponseModel : BaseResponseModel
    {
        public List<SchoolItemModel> Schools { get; set; }
      
        public GetSchoolsResponseModel()
        {
            Schools = new List<SchoolItemModel>();
        }

        public int TotalRecordCount { get; set; }
    }

    public class SchoolItemModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Type is a string here, unlike the integer Type on Sector.
        /// </summary>
        public string Type { get; set; }
    }
}
