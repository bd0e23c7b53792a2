/*
 * One page of sectors with a total record count. The constructor starts the list empty, so an
 * empty page is never null.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetSectorsResponseModel : BaseResponseModel
    {
        public List<Sector> Sectors { get; set; }

        public GetSectorsResponseModel()
        {
            Sectors = new List<Sector>();
        }

        public int TotalRecordCount { get; set; }
    }

    public class Sector
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Type is a plain integer, and no range is enforced here.
        /// </summary>
        public int Type { get; set; }
    }
}
