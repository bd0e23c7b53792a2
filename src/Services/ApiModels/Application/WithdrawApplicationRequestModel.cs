/*
 * Request carrying only the id of the application to withdraw.
 */
using System;

namespace ApplicantApp.Services.ApiModels.Application
{
    public class WithdrawApplicationRequestModel
    {
        public Guid ApplicationId { get; set; }
    }
}
