/*
 * Identifies the application whose messages are requested by its Guid.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Message
{
    public class GetMessagesOfApplicationRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
