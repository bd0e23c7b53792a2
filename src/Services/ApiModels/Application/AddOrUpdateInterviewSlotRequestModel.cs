/*
 * Request carrying one application id, one slot id and an array of interview ids; the empty
 * constructor does not create the array, so it stays null until a caller sets it.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class AddOrUpdateInterviewSlotRequestModel
    {
        public AddOrUpdateInterviewSlotRequestModel()
        {
        }

        public Guid ApplicationId { get; set; }

        public Guid SlotId { get; set; }

        public Guid[] InterviewId { get; set; }
    }
}
