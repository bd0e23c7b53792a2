/*
 * One page of districts with a total record count, so a client can compare what it holds with the
 * full total. The constructor starts the list empty.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.General
{
    public class GetDistrictsResponseModel : BaseResponseModel
    {
        public List<DistrictItemModel> Districts { get; set; }

        public GetDistrictsResponseModel()
        {
            Districts = new List<DistrictItemModel>();
        }

        public int TotalRecordCount { get; set; }
    }

    public class DistrictItemModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Each district points to its city by id only.
        /// </summary>
        public Guid CityId { get; set; }
    }
}
