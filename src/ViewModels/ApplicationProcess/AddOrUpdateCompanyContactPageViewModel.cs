/*
 * Holds the editable fields of one company contact on an application and runs create, read, update
 * and delete calls for it through ApiManager. The three string properties feed the create and
 * update requests. The detail call fills only applicantCompanyContactItem and leaves those three
 * properties as they were. Each call method follows the same path: build a request model, await
 * the API, read the body only on an HTTP success code, and deserialize it with Json.NET on a
 * thread-pool task. It returns true only when there is no error message, there are no model-state
 * errors and the status is Success. Error texts go to ShowErrorMessage; every other outcome,
 * including a failed HTTP status, returns false with no message.
 */
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Timeline.Evaluation;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    public class AddOrUpdateCompanyContactPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the bindable properties below; each setter writes its field and
        /// raises a change event only when the new value differs.
        /// </summary>
        private string companyContactName;
        private string companyContactSurname;
        private string companyContactRelationLevel;
        private ApplicantCompanyContactItem companyContactItem;

        public string CompanyContactName
        {
            get => companyContactName;
            set
            {
                // Ordinal comparison means a change in case alone, such as "Ann" to "ann", counts
                // as a new value and raises an event, while setting the same string again raises
                // nothing.
                if (string.Equals(companyContactName, value, StringComparison.Ordinal))
                    return;

                companyContactName = value;
                OnPropertyChanged(nameof(CompanyContactName));
            }
        }
        public string CompanyContactSurname
        {
            get => companyContactSurname;
            set
            {
                if (string.Equals(companyContactSurname, value, StringComparison.Ordinal))
                    return;

                companyContactSurname = value;
                OnPropertyChanged(nameof(CompanyContactSurname));
            }
        }
        /// <summary>
        /// Sent as CompanyContactRelationLevel in both the create and the update request, passed as
        /// it stands with no check in this class.
        /// </summary>
        public string CompanyContactRelationLevel
        {
            get => companyContactRelationLevel;
            set
            {
                if (string.Equals(companyContactRelationLevel, value, StringComparison.Ordinal))
                    return;

                companyContactRelationLevel = value;
                OnPropertyChanged(nameof(CompanyContactRelationLevel));
            }
        }
        /// <summary>
        /// Set only by GetApplicantCompanyContactDetail on success; the change event is raised
        /// under this lowercase name, so bindings must use it exactly as written.
        /// </summary>
        public ApplicantCompanyContactItem applicantCompanyContactItem
        {
            get => companyContactItem;
            set
            {
                // The static Equals uses the item type's own equality if it overrides one,
                // otherwise reference identity, so a different instance with the same content may
                // still raise an event.
                if (Equals(companyContactItem, value))
                    return;

                companyContactItem = value;
                OnPropertyChanged(nameof(applicantCompanyContactItem));
            }
        }
        public AddOrUpdateCompanyContactPageViewModel()
        {

        }

        /// <summary>
        /// CreateApplicantCompanyContact
        /// </summary>
        /// <returns>success</returns>
        public async Task<bool> CreateApplicantCompanyContact(Guid applicationId)
        {
            // The request copies the three properties as they stand at call time; null or empty
            // values are sent unchanged because nothing checks them here.
            CreateApplicantCompanyContactRequestModel createApplicantCompanyContactRequestModel = new CreateApplicantCompanyContactRequestModel()
            {
                CompanyContactName = CompanyContactName,
                CompanyContactSurname = CompanyContactSurname,
                CompanyContactRelationLevel = CompanyContactRelationLevel,
                ApplicationId = applicationId
            };

            // Nothing in this method catches exceptions, so a failure thrown by the API call
            // passes straight to the caller.
            var createApplicantCompanyContact = await ApiManager.CreateApplicantCompanyContact(createApplicantCompanyContactRequestModel);

            // A non-success HTTP status skips the body entirely and falls through to return false
            // without showing any message.
            if (createApplicantCompanyContact.IsSuccessStatusCode)
            {
                var response = await createApplicantCompanyContact.Content.ReadAsStringAsync();

                // Json.NET parsing runs on a thread-pool task, so the calling thread is not held
                // while a large body is parsed.
                CreateApplicantCompanyContactResponseModel createApplicantCompanyContactResponseModel = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<CreateApplicantCompanyContactResponseModel>(response);
                });

                // Checked before model-state errors, so a response carrying both a base message
                // and model-state errors shows only the base message; an Error status with an
                // empty message still stops here and passes that empty text on.
                if (createApplicantCompanyContactResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(createApplicantCompanyContactResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(createApplicantCompanyContactResponseModel.BaseErrorMessage);
                    return false;
                }

                // Only the first message of the first model-state entry is shown; an empty
                // dictionary counts as no model-state errors.
                if (createApplicantCompanyContactResponseModel.ModelStateErrors != null && createApplicantCompanyContactResponseModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(createApplicantCompanyContactResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                // Reached only with no base message and no model-state errors, e.g. Success with
                // "" and an empty dictionary returns true; a status that is neither Success nor
                // Error falls out of this block and returns false silently.
                if (createApplicantCompanyContactResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return true;
            }

            return false;
        }


        /// <summary>
        /// GetApplicantCompanyContactDetail
        /// </summary>
        /// <returns>success</returns>
        public async Task<bool> GetApplicantCompanyContactDetail(Guid ApplicationId, Guid CompanyContactId)
        {
            GetApplicantCompanyContactDetailRequestModel getApplicantCompanyContactDetailRequestModel = new GetApplicantCompanyContactDetailRequestModel()
            {
                ApplicationId = ApplicationId,
                CompanyContactId = CompanyContactId
            };

            var getApplicantCompanyContactDetail = await ApiManager.GetApplicantCompanyContactDetail(getApplicantCompanyContactDetailRequestModel);

            if (getApplicantCompanyContactDetail.IsSuccessStatusCode)
            {
                var response = await getApplicantCompanyContactDetail.Content.ReadAsStringAsync();

                GetApplicantCompanyContactDetailResponseModel getApplicantCompanyContactDetailResponseModel = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<GetApplicantCompanyContactDetailResponseModel>(response);
                });

                // Same three-step check as the create call: base error first, then the first
                // model-state message, then the Success status.
                if (getApplicantCompanyContactDetailResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(getApplicantCompanyContactDetailResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(getApplicantCompanyContactDetailResponseModel.BaseErrorMessage);
                    return false;
                }

                if (getApplicantCompanyContactDetailResponseModel.ModelStateErrors != null && getApplicantCompanyContactDetailResponseModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(getApplicantCompanyContactDetailResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                if (getApplicantCompanyContactDetailResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                {
                    // Setting the property raises its change event; CompanyContactName,
                    // CompanyContactSurname and CompanyContactRelationLevel are not filled from
                    // this item here.
                    applicantCompanyContactItem = getApplicantCompanyContactDetailResponseModel.CompanyContact;
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// UpdateApplicantCompanyContact
        /// </summary>
        /// <returns>success</returns>
        public async Task<bool> UpdateApplicantCompanyContact(Guid ApplicationId, Guid CompanyContactId)
        {
            // All three string properties are sent, whether or not they changed, together with the
            // two ids.
            UpdateApplicantCompanyContactRequestModel updateApplicantCompanyContactRequestModel = new UpdateApplicantCompanyContactRequestModel()
            {
                ApplicationId = ApplicationId,
                CompanyContactId = CompanyContactId,
                CompanyContactName = CompanyContactName,
                CompanyContactSurname = CompanyContactSurname,
                CompanyContactRelationLevel = CompanyContactRelationLevel
            };

            var updateApplicantCompanyContact = await ApiManager.UpdateApplicantCompanyContact(updateApplicantCompanyContactRequestModel);

            if (updateApplicantCompanyContact.IsSuccessStatusCode)
            {
                var response = await updateApplicantCompanyContact.Content.ReadAsStringAsync();

                UpdateApplicantCompanyContactResponseModel updateApplicantCompanyContactResponseModel = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<UpdateApplicantCompanyContactResponseModel>(response);
                });

                if (updateApplicantCompanyContactResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(updateApplicantCompanyContactResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(updateApplicantCompanyContactResponseModel.BaseErrorMessage);
                    return false;
                }

                if (updateApplicantCompanyContactResponseModel.ModelStateErrors != null && updateApplicantCompanyContactResponseModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(updateApplicantCompanyContactResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                // Only a Success status returns true, and no property of this view model changes
                // on any path of this method.
                if (updateApplicantCompanyContactResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// DeleteApplicantCompanyContact
        /// </summary>
        /// <returns>success</returns>
        public async Task<bool> DeleteApplicantCompanyContact(Guid ApplicationId, Guid CompanyContactId)
        {
            // Only the two ids are sent; the string properties and applicantCompanyContactItem
            // keep their values, even after a successful delete.
            DeleteApplicantCompanyContactRequestModel deleteApplicantCompanyContactRequestModel = new DeleteApplicantCompanyContactRequestModel()
            {
                ApplicationId = ApplicationId,
                CompanyContactId = CompanyContactId
            };

            var deleteApplicantCompanyContact = await ApiManager.DeleteApplicantCompanyContact(deleteApplicantCompanyContactRequestModel);

            if (deleteApplicantCompanyContact.IsSuccessStatusCode)
            {
                var response = await deleteApplicantCompanyContact.Content.ReadAsStringAsync();

                DeleteApplicantCompanyContactResponseModel deleteApplicantCompanyContactResponseModel = await Task.Run(() =>
                {
                    return JsonConvert.DeserializeObject<DeleteApplicantCompanyContactResponseModel>(response);
                });

                if (deleteApplicantCompanyContactResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(deleteApplicantCompanyContactResponseModel.BaseErrorMessage))
                {
                    ShowErrorMessage(deleteApplicantCompanyContactResponseModel.BaseErrorMessage);
                    return false;
                }

                if (deleteApplicantCompanyContactResponseModel.ModelStateErrors != null && deleteApplicantCompanyContactResponseModel.ModelStateErrors.Any())
                {
                    ShowErrorMessage(deleteApplicantCompanyContactResponseModel.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                    return false;
                }

                if (deleteApplicantCompanyContactResponseModel.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                    return true;
            }

            return false;
        }
    }
}
