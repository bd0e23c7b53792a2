/*
 * Response listing an application's company contacts, with the list empty on a new instance. Each
 * item holds an identifier, name, surname and relation level text, and the same item type is
 * reused by the single-contact detail response.
 */
using System;
using System.Collections.Generic;

namespace ApplicantApp.Services.ApiModels.Timeline.Evaluation
{
    public class GetApplicantCompanyContactResponseModel: BaseResponseModel
    {
        public GetApplicantCompanyContactResponseModel()
        {
            CompanyContactList = new List<ApplicantCompanyContactItem>();
        }
        public List<ApplicantCompanyContactItem> CompanyContactList { get; set; }
    }

    public class ApplicantCompanyContactItem
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string RelationLevel { get; set; }
    }
}
