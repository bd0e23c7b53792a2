/*
 * Returns one page of job search results and a separately set TotalRecordCount. The constructor
 * creates Jobs empty, so an unassigned field enumerates as no results.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Job
{
    public class GetJobsBySearchResponseModel : BaseResponseModel
    {
        public List<JobItemModel> Jobs { get; set; }
        public int TotalRecordCount { get; set; }

        public GetJobsBySearchResponseModel()
        {
            Jobs = new List<JobItemModel>();
        }
    }

    /// <summary>
    /// Each result carries two Guids, Id and JobId, held as separate values. Sectors and Cities are
    /// not initialized, so code that enumerates them must allow for null.
    /// </summary>
    public class JobItemModel
    {
        public Guid Id { get; set; }

        public Guid JobId { get; set; }

        public string Organization { get; set; }

        public List<string> Sectors { get; set; }

        public string WorkType { get; set; }
        public string WorkingModelType { get; set; }

        public List<string> Cities { get; set; }


    }
}
