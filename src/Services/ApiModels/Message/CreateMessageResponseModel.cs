/*
 * Returns the Guid of the message just created.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Message
{
    public class CreateMessageResponseModel : BaseResponseModel
    {
        public Guid MessageId { get; set; }
    }
}
