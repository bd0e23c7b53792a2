/*
 * Response for the vertical timeline: a list of processes, each with a name, a status and stage
 * category from the constants, a duration as number and text, and dated entries holding a
 * description, a date and its text. Both lists start empty on a new instance.
 */
using ApplicantApp.Constants;
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Timeline
{
    public class GetVerticalTimelineResponseModel : BaseResponseModel
    {
        public GetVerticalTimelineResponseModel()
        {
            Processes = new List<ProcessItemModel>();
        }

        public List<ProcessItemModel> Processes { get; set; }
    }

    public class ProcessItemModel
    {
        public ProcessItemModel()
        {
            ProcessItems = new List<ProcessItem>();
        }

        public string Name { get; set; }

        public ProcessStatus Status { get; set; }

        public ApplicationStageCategories StageValue { get; set; }

        public List<ProcessItem> ProcessItems { get; set; }

        public int Duration { get; set; }

        public string DurationText { get; set; }
    }

    public class ProcessItem
    {
        public string Description { get; set; }

        /// <summary>
        /// Not nullable, so an unset value is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime Date { get; set; }

        public string DateText { get; set; }
    }

}
