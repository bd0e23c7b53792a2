/*
 * Loads and saves the evaluation stage's personal data and manages the stage's required documents.
 * Each Get method awaits an ApiManager call, reads the answer through Read, then copies the answer
 * or part of it into properties and returns true. UsedName, UsedSurname and Address are the state
 * shared between reading and saving: GetApplicantPersonalInformation fills them, they can be
 * changed through their setters, and UpdateApplicantPersonalInformation sends them back. Only
 * those three raise change notifications; the other properties are plain, so a view has to read
 * them again after a fetch completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels.Profile.Education;
using ApplicantApp.Services.ApiModels.Timeline.Evaluation;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    /// <summary>
    /// Loads and holds the evaluation stage's personal data: the used name, surname and address,
    /// the high-school education, the contacts, the spouse, the other personal information and the
    /// required documents. Each fetch stores its result only on Success.
    /// </summary>
    public class EvaluationPartialViewViewModel : ApplicationProcessPartialViewViewModel
    {
        #region Personal information

        /// <summary>
        /// String == compares by value, so assigning the same text again raises no notification.
        /// </summary>
        private string _UsedName;
        public string UsedName
        {
            get => _UsedName;
            set
            {
                if (_UsedName == value)
                    return;

                _UsedName = value;
                OnPropertyChanged(nameof(UsedName));
            }
        }

        private string _UsedSurname;
        public string UsedSurname
        {
            get => _UsedSurname;
            set
            {
                if (_UsedSurname == value)
                    return;

                _UsedSurname = value;
                OnPropertyChanged(nameof(UsedSurname));
            }
        }

        /// <summary>
        /// UpdateApplicantPersonalInformation sends this exactly as stored, with no trimming.
        /// </summary>
        private string _Address;
        public string Address
        {
            get => _Address;
            set
            {
                if (_Address == value)
                    return;

                _Address = value;
                OnPropertyChanged(nameof(Address));
            }
        }

        /// <summary>
        /// Set without notification, so a bound view is not told when
        /// GetApplicantPersonalInformation changes it.
        /// </summary>
        public int? MaritalStatus { get; set; }

        /// <summary>
        /// After a successful read this is never null, because a missing list from the server
        /// becomes an empty array.
        /// </summary>
        public string[] UsedNameCombinations { get; set; }

        public string[] UsedSurnameCombinations { get; set; }

        #endregion

        /// <summary>
        /// Starts empty so it can be enumerated before the first fetch; a fetch replaces the whole
        /// list rather than adding to it.
        /// </summary>
        public List<ApplicantEducationInfoItemModel> HighSchoolEducations { get; set; } = new List<ApplicantEducationInfoItemModel>();

        /// <summary>
        /// Null until GetApplicantEmergencyContact succeeds; the whole answer model is kept as
        /// received.
        /// </summary>
        public GetApplicantEmergencyContactResponseModel EmergencyContactResponseModel { get; set; }

        /// <summary>
        /// Replaced by the answer's list on success, and becomes null if the answer carries no
        /// list.
        /// </summary>
        public List<ApplicantCompanyContactItem> CompanyContactList { get; set; } = new List<ApplicantCompanyContactItem>();

        public GetApplicantSpouseResponseModel GetApplicantSpouseResponseModel { get; set; }

        public GetApplicantOtherPersonalInformationResponseModel ApplicantOtherPersonalInformationResponseModel { get; set; }

        public List<EvaluationRequiredDocumentItemModel> RequiredDocuments { get; set; } = new List<EvaluationRequiredDocumentItemModel>();

        public async Task<bool> GetApplicantPersonalInformation()
        {
            var model = await this.Read<GetApplicantPersonalInformationResponseModel>(await ApiManager.GetApplicantPersonalInformation());
            if (model == null)
                return false;

            UsedName = model.UsedName;
            UsedSurname = model.UsedSurname;
            Address = model.Address;
            MaritalStatus = model.MaritalStatus;
            // Null combinations become an empty array, so callers can loop over them or read
            // Length without a null check.
            UsedNameCombinations = model.UsedNameCombinations ?? new string[0];
            UsedSurnameCombinations = model.UsedSurnameCombinations ?? new string[0];
            return true;
        }

        /// <summary>
        /// Saves the chosen name and surname and the address as they stand.
        /// </summary>
        public async Task<bool> UpdateApplicantPersonalInformation()
        {
            // Only the values stored in UsedName, UsedSurname and Address are sent; MaritalStatus
            // and the two combination arrays are not.
            var model = await this.Read<UpdateApplicantPersonalInformationResponseModel>(await ApiManager.UpdateApplicantPersonalInformation(new UpdateApplicantPersonalInformationRequestModel
            {
                Name = UsedName,
                Surname = UsedSurname,
                Address = Address
            }));
            // Success here is just a non-null answer; nothing is read back, so the properties keep
            // the values that were sent.
            return model != null;
        }

        /// <summary>
        /// Keeps only the high-school entries of the applicant's education list.
        /// </summary>
        public async Task<bool> GetHighSchoolEducations()
        {
            var model = await this.Read<GetApplicantEducationInfosResponseModel>(await ApiManager.GetApplicantEducationInfos());
            if (model == null)
                return false;

            // EducationLevel is a nullable int compared with the number of the Highschool member,
            // and entries without a level are dropped. For three entries with levels Highschool,
            // another level and null, only the first is kept.
            HighSchoolEducations = model.ApplicantEducationInfos.Where(x => x.EducationLevel != null && x.EducationLevel.Value == (int)EducationLevels.Highschool).ToList();
            return true;
        }

        public async Task<bool> GetApplicantEmergencyContact()
        {
            var model = await this.Read<GetApplicantEmergencyContactResponseModel>(await ApiManager.GetApplicantEmergencyContact());
            if (model == null)
                return false;

            EmergencyContactResponseModel = model;
            return true;
        }

        public async Task<bool> GetApplicantCompanyContacts(Guid applicationId)
        {
            // Contacts are requested for one application, unlike the profile-wide reads around
            // this one.
            var model = await this.Read<GetApplicantCompanyContactResponseModel>(await ApiManager.GetApplicantCompanyContacts(new GetApplicantCompanyContactsRequestModel { ApplicationId = applicationId }));
            if (model == null)
                return false;

            CompanyContactList = model.CompanyContactList;
            return true;
        }

        public async Task<bool> GetApplicantSpouse()
        {
            var model = await this.Read<GetApplicantSpouseResponseModel>(await ApiManager.GetApplicantSpouse());
            if (model == null)
                return false;

            GetApplicantSpouseResponseModel = model;
            return true;
        }

        public async Task<bool> GetApplicantOtherPersonalInformation()
        {
            var model = await this.Read<GetApplicantOtherPersonalInformationResponseModel>(await ApiManager.GetApplicantOtherPersonalInformation());
            if (model == null)
                return false;

            ApplicantOtherPersonalInformationResponseModel = model;
            return true;
        }

        public async Task<bool> GetEvaluationRequiredDocumentList(Guid applicationId)
        {
            var model = await this.Read<GetEvaluationRequiredDocumentListResponseModel>(await ApiManager.GetEvaluationRequiredDocumentList(new GetEvaluationRequiredDocumentListRequestModel { ApplicationId = applicationId }));
            if (model == null)
                return false;

            // OrderBy is stable, so documents sharing an Order keep the server's sequence: for
            // Orders 3, 1, 1 the result is the two 1s in their arrival order, then the 3.
            RequiredDocuments = model.RequiredDocuments.OrderBy(x => x.Order).ToList();
            return true;
        }

        /// <summary>
        /// Uploads one document as base64. RequiredDocuments is not refreshed here.
        /// </summary>
        public async Task<bool> CreateEvaluationRequiredDocument(Guid applicationId, Guid applicationRequiredDocumentId, string base64String, string fileName, string mimeType)
        {
            // The file content travels inside the request as the base64 string, with its file name
            // and MIME type beside it.
            var model = await this.Read<CreateEvaluationRequiredDocumentResponseModel>(await ApiManager.CreateEvaluationRequiredDocument(new CreateEvaluationRequiredDocumentRequestModel
            {
                ApplicationId = applicationId,
                ApplicationRequiredDocumentId = applicationRequiredDocumentId,
                Base64String = base64String,
                FileName = fileName,
                MimeType = mimeType
            }));
            // True only means a non-null answer was read, not that the list on screen has changed.
            return model != null;
        }

        public async Task<bool> DeleteEvaluationRequiredDocument(Guid applicationId, Guid applicationDocumentId)
        {
            // Deletes by the application document's Id, not by the required-document Id that the
            // upload uses.
            var model = await this.Read<DeleteEvaluationRequiredDocumentResponseModel>(await ApiManager.DeleteEvaluationRequiredDocument(new DeleteEvaluationRequiredDocumentRequestModel
            {
                ApplicationId = applicationId,
                ApplicationDocumentId = applicationDocumentId
            }));
            // As with the upload, RequiredDocuments keeps the deleted entry until
            // GetEvaluationRequiredDocumentList runs again.
            return model != null;
        }
    }
}
