/*
 * Identifies the application whose messages are to be marked read.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Message
{
    public class SetMessagesReadStatusRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
