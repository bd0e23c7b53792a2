/*
 * Holds the application Guid and message text for posting a message on an application.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Message
{
    public class CreateMessageRequestModel
    {
        public Guid ApplicationId { get; set; }
        public string Message { get; set; }
    }
}
