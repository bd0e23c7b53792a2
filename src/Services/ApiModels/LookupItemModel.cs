/*
 * Generic identifier, value and description triple, used as the base of both required-document
 * item models.
 */
using System;

namespace ApplicantApp.Services.ApiModels
{
    public class LookupItemModel
    {
        public Guid Id { get; set; }
        public string Value { get; set; }
        public string Description { get; set; }
    }
}
