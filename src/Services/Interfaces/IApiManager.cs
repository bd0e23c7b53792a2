/*
 * Declares every remote call the applicant app can make, grouped into sign-in and registration,
 * lookup lists, profile sections, job search and applying, hiring-timeline stages, messages,
 * surveys and settings. Each member is asynchronous and returns the raw HttpResponseMessage rather
 * than a parsed model, so the caller reads the status code and deserializes the body itself. Each
 * method that takes input takes a single request model from the ApiModels namespaces imported
 * here, except Linkedin and GetConfigurationVariable, which take strings. The interface itself
 * fixes no call order between members.
 */
using System.Net.Http;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels.Application;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.Services.ApiModels.Job;
using ApplicantApp.Services.ApiModels.LoginRegister;
using ApplicantApp.Services.ApiModels.Message;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.Services.ApiModels.Profile.Competence;
using ApplicantApp.Services.ApiModels.Profile.Education;
using ApplicantApp.Services.ApiModels.Profile.Experience;
using ApplicantApp.Services.ApiModels.Profile.GeneralInfo;
using ApplicantApp.Services.ApiModels.Profile.Preview;
using ApplicantApp.Services.ApiModels.Profile.Settings;
using ApplicantApp.Services.ApiModels.Survey;
using ApplicantApp.Services.ApiModels.Timeline;
using ApplicantApp.Services.ApiModels.Timeline.Evaluation;

namespace ApplicantApp.Services.Interfaces
{
    /// <summary>
    /// All members share one return type, so a caller can pass any of them through the same
    /// response-checking and deserializing helper. The parameter type, not the return type, tells
    /// the calls apart. HttpResponseMessage is IDisposable, so a caller that reads one can dispose
    /// it once the body has been consumed.
    /// </summary>
    public interface IApiManager
    {
        #region LoginRegister

        /// <summary>
        /// The read and save Apple sign-in calls take different models. AccountMergeWithAppleID
        /// takes an InModel, unlike the RequestModel suffix used everywhere else in this interface.
        /// </summary>
        Task<HttpResponseMessage> GetAppleSignInInfo(GetAppleSignInInfoRequestModel parameters);
        Task<HttpResponseMessage> GetAppleSignInInfoSave(GetAppleSignInInfoSaveRequestModel appleSignInInfoSaveRequest);
        Task<HttpResponseMessage> AccountMergeWithAppleID(AccountMergeWithAppleIdInModel request);
        /// <summary>
        /// The token comes back inside the response body. Nothing in this interface stores it, so
        /// keeping it for later calls is left to whoever handles the response.
        /// </summary>
        Task<HttpResponseMessage> GetToken(GetTokenRequestModel tokenRequest);
        Task<HttpResponseMessage> CheckApplicantEmailAndPassword(CheckApplicantEmailAndPasswordRequestModel request);
        Task<HttpResponseMessage> CreateApplicant(CreateApplicantRequestModel request);
        Task<HttpResponseMessage> CheckApplicantEmailVerificationCode(CheckApplicantEmailVerificationCodeRequestModel request);
        /// <summary>
        /// Fresh verification codes for email confirmation and for password change come from two
        /// separate members with two separate models. The flow is chosen by which method is called,
        /// not by a flag inside one model.
        /// </summary>
        Task<HttpResponseMessage> CreateNewEmailVerificationCode(CreateNewEmailVerificationCodeRequestModel request);
        Task<HttpResponseMessage> CreateEmailVerificationCodeForPasswordChange(CreateEmailVerificationCodeForPasswordChangeRequestModel request);
        /// <summary>
        /// Because callLinkedIn has a default in the interface, a call made through an IApiManager
        /// reference gets an empty string when the argument is omitted, whatever default the
        /// implementing class declares. C# binds optional values to the static type at the call
        /// site.
        /// </summary>
        Task<HttpResponseMessage> Linkedin(string code, string state, string callLinkedIn = "");

        #endregion

        #region Select Service

        /// <summary>
        /// Lookup lists for pickers. The members that take a model can receive filter input, such
        /// as a parent country for cities. The parameterless ones, such as education levels, blood
        /// groups and handicapped reasons, cannot be narrowed through their signature.
        /// </summary>
        Task<HttpResponseMessage> GetCities(GetCitiesRequestModel request);
        Task<HttpResponseMessage> GetApplicationCompleteControl(GetApplicationCompleteRequestModel request);
        Task<HttpResponseMessage> GetCountries(GetCountriesRequestModel request);
        Task<HttpResponseMessage> GetDistricts(GetDistrictsRequestModel request);
        Task<HttpResponseMessage> GetWorkTypes(GetWorkTypesRequestModel request);
        Task<HttpResponseMessage> GetSectors(GetSectorsRequestModel request);
        Task<HttpResponseMessage> GetAccounts(GetAccountsRequestModel request);
        Task<HttpResponseMessage> GetEducationLevels();
        Task<HttpResponseMessage> GetEducationStatus();
        Task<HttpResponseMessage> GetSchools(GetSchoolsRequestModel request);
        Task<HttpResponseMessage> GetSchoolSection(GetSchoolSectionRequestModel request);
        Task<HttpResponseMessage> GetQualifications(GetQualificationsRequestModel request);
        Task<HttpResponseMessage> GetCertifications(GetCertificationsRequestModel request);
        Task<HttpResponseMessage> GetLanguages(GetLanguagesRequestModel request);
        Task<HttpResponseMessage> GetLanguageCertifications(GetLanguageCertificationsRequestModel request);
        Task<HttpResponseMessage> GetJobWorkAreas();
        Task<HttpResponseMessage> GetTermsOfUse();
        Task<HttpResponseMessage> GetCareerUseAndPrivacyPolicy();
        Task<HttpResponseMessage> GetLanguageJobCompensation();
        Task<HttpResponseMessage> GetBloodGroupTypes();
        Task<HttpResponseMessage> GetHandicappedReasons();
        /// <summary>
        /// The variable name travels as a bare string with no model, so a misspelt name compiles
        /// and only shows up in the response.
        /// </summary>
        Task<HttpResponseMessage> GetConfigurationVariable(string variable);
        #endregion

        #region Experience & Education

        /// <summary>
        /// Work experience and education each follow a list, detail, create, update, delete set.
        /// The list call takes no argument, so whatever identifies one item has to be taken from
        /// the list response and placed inside the detail, update or delete model.
        /// </summary>
        Task<HttpResponseMessage> GetApplicantWorkExperiences();
        Task<HttpResponseMessage> GetApplicantWorkExperienceDetail(GetApplicantWorkExperienceDetailRequestModel request);
        Task<HttpResponseMessage> CreateApplicantWorkExperience(CreateApplicantWorkExperienceRequestModel request);
        Task<HttpResponseMessage> UpdateApplicantWorkExperience(UpdateApplicantWorkExperienceRequestModel request);
        Task<HttpResponseMessage> DeleteApplicantWorkExperience(DeleteApplicantWorkExperienceRequestModel request);
        Task<HttpResponseMessage> GetApplicantEducationInfos();
        Task<HttpResponseMessage> GetApplicantEducationInfoDetail(GetApplicantEducationInfoDetailRequestModel request);
        Task<HttpResponseMessage> CreateApplicantEducationInfo(CreateApplicantEducationInfoRequestModel request);
        Task<HttpResponseMessage> DeleteApplicantEducationInfo(DeleteApplicantEducationInfoRequestModel request);
        Task<HttpResponseMessage> UpdateApplicantEducationInfo(UpdateApplicantEducationInfoRequestModel request);

        #endregion

        #region Competence

        /// <summary>
        /// Languages follow the same five-call pattern as experience.
        /// </summary>
        Task<HttpResponseMessage> GetApplicantLanguageInfos();
        Task<HttpResponseMessage> GetApplicantLanguageInfoDetail(GetApplicantLanguageInfoDetailRequestModel request);
        Task<HttpResponseMessage> CreateApplicantLanguageInfo(CreateApplicantLanguageInfoRequestModel request);
        Task<HttpResponseMessage> DeleteApplicantLanguageInfo(DeleteApplicantLanguageInfoRequestModel request);
        Task<HttpResponseMessage> UpdateApplicantLanguageInfo(UpdateApplicantLanguageInfoRequestModel request);
        /// <summary>
        /// Qualifications and certifications have only a read and a Modify. Additions and removals
        /// both go through that one Modify call rather than separate create and delete members.
        /// </summary>
        Task<HttpResponseMessage> GetApplicantQualifications();
        Task<HttpResponseMessage> ModifyApplicantQualifications(ModifyApplicantQualificationsRequestModel request);
        /// <summary>
        /// Takes the same model type as ModifyApplicantQualifications. The two differ only in which
        /// member is called, so building the model is the same for both.
        /// </summary>
        Task<HttpResponseMessage> ModifyApplicantQualificationsForApplication(ModifyApplicantQualificationsRequestModel request);
        Task<HttpResponseMessage> GetApplicantCertifications();
        Task<HttpResponseMessage> ModifyApplicantCertifications(ModifyApplicantCertificationsRequestModel request);
        #endregion

        #region Profile

        /// <summary>
        /// Profile data is mostly read and written in Get/Update pairs that take no identifier in
        /// the Get signature.
        /// </summary>
        Task<HttpResponseMessage> GetApplicantDashboardProfile();
        Task<HttpResponseMessage> GetApplicantBasicProfileInfos();
        Task<HttpResponseMessage> UpdateApplicantBasicProfileInfo(UpdateApplicantBasicProfileInfoRequestModel request);
        Task<HttpResponseMessage> GetApplicantMilitaryStatus();
        Task<HttpResponseMessage> UpdateApplicantMilitaryStatus(UpdateApplicantMilitaryStatusRequestModel request);
        Task<HttpResponseMessage> GetApplicantProfilePreview();
        Task<HttpResponseMessage> GetApplicantDeficiencyInfo();
        Task<HttpResponseMessage> GetStagesCompletedStatus();
        /// <summary>
        /// The "not having" flags are read and written separately for work experience and for
        /// languages.
        /// </summary>
        Task<HttpResponseMessage> GetApplicantNotHavingWorkExperienceStatus();
        Task<HttpResponseMessage> GetApplicantNotHavingLanguageStatus();
        Task<HttpResponseMessage> UpdateApplicantNotHavingLanguageStatus(UpdateApplicantNotHavingLanguageStatusRequestModel request);
        Task<HttpResponseMessage> UpdateApplicantNotHavingWorkExperienceStatus(UpdateApplicantNotHavingWorkExperienceStatusRequestModel request);
        Task<HttpResponseMessage> GetApplicantCVStatus();
        Task<HttpResponseMessage> UpdateApplicantCVStatus(UpdateApplicantCVStatusRequestModel request);
        /// <summary>
        /// The profile photo is uploaded through a model but deleted with no argument, while the CV
        /// needs a model for both upload and delete.
        /// </summary>
        Task<HttpResponseMessage> UploadApplicantProfilePhoto(UploadApplicantProfilePhotoRequestModel request);
        /// <summary>
        /// Current and past applied jobs are two separate parameterless reads rather than one call
        /// with a filter.
        /// </summary>
        Task<HttpResponseMessage> GetAppliedJobs();
        Task<HttpResponseMessage> GetPassedAppliedJobs();
        Task<HttpResponseMessage> CreateApplicantEmailSubscription(CreateApplicantEmailSubscriptionRequestModel request);
        Task<HttpResponseMessage> CreateNewApplicantPassword(CreateNewApplicantPasswordRequestModel request);
        Task<HttpResponseMessage> GetApplicantCV();
        Task<HttpResponseMessage> UploadApplicantCV(UploadApplicantCVRequestModel request);
        Task<HttpResponseMessage> DeleteApplicantCV(DeleteApplicantCVRequestModel request);
        Task<HttpResponseMessage> ApproveApplicantInformation(ApproveApplicantInformationRequestModel request);

        Task<HttpResponseMessage> GetApplicantHandicapped();
        Task<HttpResponseMessage> ModifyApplicantHandicapped(ModifyApplicantHandicappedRequestModel request);
        Task<HttpResponseMessage> DeleteApplicantProfilePhoto();
        /// <summary>
        /// One read returns notification status. Mobile and email notifications are then changed
        /// through two separate calls, each with its own model.
        /// </summary>
        Task<HttpResponseMessage> GetApplicantNotificationStatus();
        Task<HttpResponseMessage> ChangeApplicantMobileNotificationStatus(ChangeApplicantMobileNotificationStatusRequestModel request);
        Task<HttpResponseMessage> ChangeApplicantEmailNotificationStatus(ChangeApplicantEmailNotificationStatusRequestModel request);

        /// <summary>
        /// Takes no job identifier, so the answer is not tied to a particular application in this
        /// signature.
        /// </summary>
        Task<HttpResponseMessage> CheckIfApplicantHiredToJob();
        #endregion

        #region Mobil Giris

        /// <summary>
        /// Both checks are parameterless and return only the response, so the caller decides from
        /// the status or body what a failed check means.
        /// </summary>
        Task<HttpResponseMessage> CheckApplicantIsValid();
        Task<HttpResponseMessage> CheckApplicantIfApprovedInformation();


        #endregion

        #region Job Post

        /// <summary>
        /// Search and both detail calls take models. Applying and withdrawing are separate members,
        /// each with its own model.
        /// </summary>
        Task<HttpResponseMessage> GetJobsBySearch(GetJobsBySearchRequestModel request);
        Task<HttpResponseMessage> GetPrestigeJob(GetPrestigeJobRequestModel request);
        Task<HttpResponseMessage> GetPrestigeJobDetail(GetPrestigeJobDetailRequestModel request);
        Task<HttpResponseMessage> GetJobDetail(GetJobDetailRequestModel request);
        Task<HttpResponseMessage> GetBonusAmount(GetBonusAmountRequestModel request);
        Task<HttpResponseMessage> ApplyJob(ApplyJobRequestModel request);
        Task<HttpResponseMessage> WithdrawApplication(WithdrawApplicationRequestModel request);
        /// <summary>
        /// Advances an application's timeline through a request model. No timeline read happens as
        /// part of this member.
        /// </summary>
        Task<HttpResponseMessage> SetApplicationTimelineToNextStep(SetApplicationTimelineToNextStepRequestModel request);
        #endregion

        #region Timeline

        /// <summary>
        /// Each horizontal timeline stage has its own query and model. The evaluation and
        /// preboarding stage queries sit in their own regions below.
        /// </summary>
        Task<HttpResponseMessage> GetHorizontalStartStage(GetHorizontalStartStageRequestModel request);
        Task<HttpResponseMessage> GetHorizontalApplicationStage(GetHorizontalApplicationStageRequestModel request);
        Task<HttpResponseMessage> GetHorizontalToolProcessStage(GetHorizontalToolProcessStageRequestModel request);
        Task<HttpResponseMessage> GetHorizontalInterviewStage(GetHorizontalInterviewStageRequestModel request);
        Task<HttpResponseMessage> GetHorizontalOfferStage(GetHorizontalOfferStageRequestModel request);

        #endregion

        #region Evaluation

        /// <summary>
        /// Stage query plus the personal data gathered during evaluation, again as Get/Update
        /// pairs.
        /// </summary>
        Task<HttpResponseMessage> GetHorizontalEvaluationStage(GetHorizontalEvaluationStageRequestModel request);
        Task<HttpResponseMessage> GetApplicantPersonalInformation();
        Task<HttpResponseMessage> UpdateApplicantPersonalInformation(UpdateApplicantPersonalInformationRequestModel request);
        Task<HttpResponseMessage> GetApplicantEmergencyContact();
        Task<HttpResponseMessage> UpdateApplicantEmergencyContact(UpdateApplicantEmergencyContactRequestModel request);
        /// <summary>
        /// Unlike the profile lists, the company contacts list takes a request model, so the list
        /// itself can be scoped by input. Detail, update and delete complete the set.
        /// </summary>
        Task<HttpResponseMessage> GetApplicantCompanyContacts(GetApplicantCompanyContactsRequestModel request);
        Task<HttpResponseMessage> CreateApplicantCompanyContact(CreateApplicantCompanyContactRequestModel request);
        Task<HttpResponseMessage> GetApplicantCompanyContactDetail(GetApplicantCompanyContactDetailRequestModel request);
        Task<HttpResponseMessage> UpdateApplicantCompanyContact(UpdateApplicantCompanyContactRequestModel request);
        Task<HttpResponseMessage> DeleteApplicantCompanyContact(DeleteApplicantCompanyContactRequestModel request);
        Task<HttpResponseMessage> GetApplicantSpouse();
        Task<HttpResponseMessage> UpdateApplicantSpouse(UpdateApplicantSpouseRequestModel request);
        Task<HttpResponseMessage> GetApplicantOtherPersonalInformation();
        Task<HttpResponseMessage> UpdateApplicantOtherPersonalInformation(UpdateApplicantOtherPersonalInformationRequestModel request);
        /// <summary>
        /// Required evaluation documents can be listed, created and deleted. There is no update
        /// member, so replacing a document is a delete followed by a create.
        /// </summary>
        Task<HttpResponseMessage> GetEvaluationRequiredDocumentList(GetEvaluationRequiredDocumentListRequestModel request);
        Task<HttpResponseMessage> CreateEvaluationRequiredDocument(CreateEvaluationRequiredDocumentRequestModel request);
        Task<HttpResponseMessage> DeleteEvaluationRequiredDocument(DeleteEvaluationRequiredDocumentRequestModel request);


        #endregion

        #region Offer


        /// <summary>
        /// The only member in the Offer region; the offer stage query is GetHorizontalOfferStage in
        /// the Timeline region.
        /// </summary>
        Task<HttpResponseMessage> GetApplicationJobOffer(GetApplicationJobOfferRequestModel request);

        #endregion

        #region Preboarding

        /// <summary>
        /// Preboarding starts with its own stage query.
        /// </summary>
        Task<HttpResponseMessage> GetHorizontalPreboardingStage(GetHorizontalPreboardingStageRequestModel request);
        Task<HttpResponseMessage> GetApplicantTablePicture(GetApplicantTablePictureRequestModel request);
        Task<HttpResponseMessage> GetOnBoardingBuddy(GetOnBoardingBuddyRequestModel request);
        Task<HttpResponseMessage> GetApplicantBusinessCard(GetApplicantBusinessCardRequestModel request);
        Task<HttpResponseMessage> UpdateApplicantBusinessCard(UpdateApplicantBusinessCardRequestModel request);
        /// <summary>
        /// Preboarding documents mirror the evaluation document trio with their own models,
        /// likewise without an update.
        /// </summary>
        Task<HttpResponseMessage> GetPreboardingRequiredDocumentList(GetPreboardingRequiredDocumentListRequestModel request);
        Task<HttpResponseMessage> CreatePreboardingRequiredDocument(CreatePreboardingRequiredDocumentRequestModel request);
        Task<HttpResponseMessage> DeletePreboardingRequiredDocument(DeletePreboardingRequiredDocumentRequestModel request);
        /// <summary>
        /// References have the full list, detail, create, update and delete set. The list call
        /// takes a model, as company contacts do.
        /// </summary>
        Task<HttpResponseMessage> GetApplicantReferences(GetApplicantReferencesRequestModel request);
        Task<HttpResponseMessage> GetApplicantReferenceDetail(GetApplicantReferenceDetailRequestModel request);
        Task<HttpResponseMessage> CreateApplicantReference(CreateApplicantReferenceRequestModel request);
        Task<HttpResponseMessage> UpdateApplicantReference(UpdateApplicantReferenceRequestModel request);
        Task<HttpResponseMessage> DeleteApplicantReference(DeleteApplicantReferenceRequestModel request);
        #endregion

        #region Vertical Timeline


        /// <summary>
        /// A single call serves the vertical timeline view, compared with one call per stage for
        /// the horizontal view.
        /// </summary>
        Task<HttpResponseMessage> GetVerticalTimeline(GetVerticalTimelineRequestModel request);

        #endregion

        #region Settings

        /// <summary>
        /// Password change and account closing each send their own model.
        /// </summary>
        Task<HttpResponseMessage> ChangeApplicantPassword(ChangeApplicantPasswordRequestModel request);
        Task<HttpResponseMessage> CloseApplicantAccount(CloseApplicantAccountRequestModel request);
        #endregion

        #region Messages

        /// <summary>
        /// Messages can be fetched all at once or per application. Marking messages as read is a
        /// separate call from reading them, and the unread count comes from its own parameterless
        /// call.
        /// </summary>
        Task<HttpResponseMessage> GetAllApplicantMessages();
        Task<HttpResponseMessage> GetMessagesOfApplication(GetMessagesOfApplicationRequestModel request);
        Task<HttpResponseMessage> SetMessagesReadStatus(SetMessagesReadStatusRequestModel request);
        Task<HttpResponseMessage> CreateMessage(CreateMessageRequestModel request);
        Task<HttpResponseMessage> GetApplicantUnReadMessagesCount();

        #endregion


        #region Survey

        /// <summary>
        /// Fetching the question list and sending its answers take separate models. Answers go back
        /// as a list here, while SetSurveySessionAnswer below sends them through its own model.
        /// </summary>
        Task<HttpResponseMessage> GetSurveySessionQuestionList(GetSurveySessionQuestionListRequestModel request);
        Task<HttpResponseMessage> SetSurveySessionQuestionAnswerList(SetSurveySessionQuestionAnswerListRequestModel request);

        #endregion



        #region Application

        /// <summary>
        /// Survey session check, update and single-answer calls sit in the Application region,
        /// apart from the Survey region's question-list calls.
        /// </summary>
        Task<HttpResponseMessage> CheckSurveySession(CheckSurveySessionRequestModel request);
        Task<HttpResponseMessage> UpdateSurveySession(UpdateSurveySessionRequestModel request);
        Task<HttpResponseMessage> SetSurveySessionAnswer(SetSurveySessionAnswerRequestModel request);

        #endregion

        #region PushToken

        /// <summary>
        /// Registers or changes the device push token through one Modify call, so there is no
        /// separate create or delete.
        /// </summary>
        Task<HttpResponseMessage> ModifyApplicantPushToken(ModifyApplicantPushTokenRequestModel request);

        #endregion


        #region BlogPost

        /// <summary>
        /// Takes no argument.
        /// </summary>
        Task<HttpResponseMessage> GetPrimaryBlogPicture();

        #endregion



        #region Interview

        /// <summary>
        /// Named as an add, but it takes the AddOrUpdateInterviewSlotRequestModel.
        /// </summary>
        Task<HttpResponseMessage> InterviewAddSlot(AddOrUpdateInterviewSlotRequestModel request);


        #endregion
    }
}
