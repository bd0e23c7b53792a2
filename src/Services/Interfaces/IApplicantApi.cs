/*
 * Declares a Refit HTTP client contract for the applicant back end: Refit generates the
 * implementation at runtime, and each method becomes one request to a path relative to the base
 * address the client is built with. Nearly every call passes the caller's language as an
 * Accept-Language header, and once signed in, an Authorization value that the caller hands over
 * whole on every call, so this type holds no token or session state. Query inputs are flattened
 * from request model objects under a named prefix, and most POST calls carry a JSON or
 * form-url-encoded body. Every method returns the raw HttpResponseMessage, so checking status,
 * reading content and deserializing fall to the caller.
 */
using ApplicantApp.Services.ApiModels.Application;
using Refit;
using System.Net.Http;
using System.Threading.Tasks;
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
    /// Each method carries its HTTP verb and route in a Refit attribute, and Refit builds the
    /// request from the parameter attributes: Header values become request headers, Query objects
    /// become query strings and Body objects become the request content. Some methods take no
    /// Authorization argument: the token, Apple and LinkedIn sign-in calls, registration,
    /// verification codes, the new password call, terms, privacy policy, configuration and blog
    /// picture. Only these can be sent without a session token through this contract. Every route
    /// here is a GET or a POST, and removals and modifications also go as POST.
    /// </summary>
    public interface IApplicantApi
    {
        #region LoginRegisterApi
        /// <summary>
        /// It gets the authentication token for the user
        /// </summary>
        /// <param name="languageCodeString"></param>
        /// <param name="tokenRequest"></param>
        /// <returns></returns>
        [Post("/token")]
        Task<HttpResponseMessage> GetToken(
            [Header("Accept-Language")] string languageCodeString,
            [Body(BodySerializationMethod.UrlEncoded)]
            GetTokenRequestModel tokenRequest);

        /// <summary>
        /// Sent form-url-encoded, as GetToken is, rather than as JSON. It takes no Authorization
        /// argument, so it can be called before the applicant holds a token.
        /// </summary>
        [Post("/api/v1/Applicant/GetAppleSignInInfo")]
        Task<HttpResponseMessage> GetAppleSignInInfo(
            [Header("Accept-Language")] string languageCodeString,
            [Body(BodySerializationMethod.UrlEncoded)]
            GetAppleSignInInfoRequestModel appleSignInInfoRequest);

        /// <summary>
        /// Uses the same form-url-encoded body and header set as GetAppleSignInInfo, with its own
        /// request model. Nothing in this contract forces the two calls to run in a particular
        /// order.
        /// </summary>
        [Post("/api/v1/Applicant/GetAppleSignInInfoSave")]
        Task<HttpResponseMessage> GetAppleSignInInfoSave(
            [Header("Accept-Language")] string languageCodeString,
            [Body(BodySerializationMethod.UrlEncoded)]
            GetAppleSignInInfoSaveRequestModel appleSignInInfoSaveRequest);

        /// <summary>
        /// Form-url-encoded and sent without an Authorization argument, so the data that links the
        /// Apple identity to an account has to travel inside AccountMergeWithAppleIdInModel.
        /// </summary>
        [Post("/api/v1/Applicant/AccountMergeWithAppleID")]
        Task<HttpResponseMessage> AccountMergeWithAppleID(
            [Header("Accept-Language")] string languageCodeString,
            [Body(BodySerializationMethod.UrlEncoded)]
            AccountMergeWithAppleIdInModel accountMergeWithAppleIdInModel);

        /// <summary>
        /// Method verify applicants email and  password via api
        /// </summary>
        /// <param name="tokenRequest"></param>
        /// <returns></returns>
        [Post("/api/v1/Applicant/CheckApplicantEmailAndPassword")]
        Task<HttpResponseMessage> CheckApplicantEmailAndPassword(
            [Header("Accept-Language")] string languageCodeString,
            [Body(BodySerializationMethod.Json)]
            CheckApplicantEmailAndPasswordRequestModel
                tokenRequest);

        /// <summary>
        /// Registers an applicant with no Authorization argument. Unlike GetToken, the model is
        /// serialized as JSON, so its wire property names follow the content serializer settings
        /// the Refit client is built with.
        /// </summary>
        [Post("/api/v1/Applicant/CreateApplicant")]
        Task<HttpResponseMessage> CreateApplicant(
            [Header("Accept-Language")] string languageCodeString,
            [Body(BodySerializationMethod.Json)]
            CreateApplicantRequestModel tokenRequest);

        /// <summary>
        /// Posts the emailed verification code for checking as a JSON body. It takes no
        /// Authorization argument, so the applicant is identified only through the request model.
        /// </summary>
        [Post("/api/v1/Applicant/CheckApplicantEmailVerificationCode")]
        Task<HttpResponseMessage> CheckApplicantEmailVerificationCode(
            [Header("Accept-Language")] string languageCodeString,
            [Body(BodySerializationMethod.Json)]
            CheckApplicantEmailVerificationCodeRequestModel
                tokenRequest);

        /// <summary>
        /// Asks the server to issue a fresh email verification code. Like the check call above, it
        /// sends JSON and takes no Authorization argument.
        /// </summary>
        [Post("/api/v1/Applicant/CreateNewEmailVerificationCode")]
        Task<HttpResponseMessage> CreateNewEmailVerificationCode(
            [Header("Accept-Language")] string languageCodeString,
            [Body(BodySerializationMethod.Json)]
            CreateNewEmailVerificationCodeRequestModel
                request);

        /// <summary>
        /// Requests a verification code for changing the password without an Authorization
        /// argument. CreateNewApplicantPassword further down is also token-free.
        /// </summary>
        [Post("/api/v1/Applicant/CreateEmailVerificationCodeForPasswordChange")]
        Task<HttpResponseMessage> CreateEmailVerificationCodeForPasswordChange(
            [Header("Accept-Language")] string languageCodeString,
            [Body(BodySerializationMethod.Json)]
            CreateEmailVerificationCodeForPasswordChangeRequestModel
                request);

        
        /// <summary>
        /// It gets a string from linkedin with some verification codes.
        /// </summary>
        /// <param name="code">It comes from linkedin.</param>
        /// <param name="state">It comes from linkedin.</param>
        /// <param name="callLinkedIn">If it's empty, or "call", we call linkedin. If "app", we are sending this info to linkedin.</param>
        /// <returns></returns>
        [Get("/api/v1/Applicant/Linkedin")]
        Task<HttpResponseMessage> Linkedin(
            string code, string state, string callLinkedIn = "");
        #endregion

        #region GeneralApi
        /// <summary>
        /// Refit flattens the model into the query string using the given prefix and a dot. A
        /// property P holding 34 goes out as getCitiesRequestModel.P=34, so the prefix string is
        /// part of the wire contract and changing it changes every key sent.
        /// </summary>
        [Get("/api/v1/General/GetCities")]
        Task<HttpResponseMessage> GetCities([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getCitiesRequestModel")] GetCitiesRequestModel parameters);

        /// <summary>
        /// The prefix here is applicationCompleteControlRequestModel, which is not the same as the
        /// type name GetApplicationCompleteRequestModel. The prefix string, not the type, decides
        /// the query keys.
        /// </summary>
        [Get("/api/v1/General/GetApplicationCompleteControl")]
        Task<HttpResponseMessage> GetApplicationCompleteControl(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "applicationCompleteControlRequestModel")]
            GetApplicationCompleteRequestModel parameters);

        /// <summary>
        /// Uses the same prefixed query flattening as GetCities, producing keys of the form
        /// getCountriesRequestModel.PropertyName.
        /// </summary>
        [Get("/api/v1/General/GetCountries")]
        Task<HttpResponseMessage> GetCountries([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getCountriesRequestModel")] GetCountriesRequestModel parameters);

        /// <summary>
        /// Refit sends the authorization string verbatim as the whole header value, so any scheme
        /// word in front of the token must already be part of the string the caller passes. The
        /// model goes out under the getDistrictsRequestModel prefix.
        /// </summary>
        [Get("/api/v1/General/GetDistricts")]
        Task<HttpResponseMessage> GetDistricts([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getDistrictsRequestModel")]
            GetDistrictsRequestModel parameters);

        /// <summary>
        /// A lookup list for work types. The model's properties become query parameters prefixed
        /// with getWorkTypesRequestModel and a dot.
        /// </summary>
        [Get("/api/v1/General/GetWorkTypes")]
        Task<HttpResponseMessage> GetWorkTypes([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getWorkTypesRequestModel")]
            GetWorkTypesRequestModel parameters);

        /// <summary>
        /// A sector lookup that takes both headers. Its filter model is flattened under the
        /// getSectorsRequestModel prefix.
        /// </summary>
        [Get("/api/v1/General/GetSectors")]
        Task<HttpResponseMessage> GetSectors([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getSectorsRequestModel")]
            GetSectorsRequestModel parameters);

        /// <summary>
        /// An account lookup whose model is flattened into query keys under the
        /// getAccountsRequestModel prefix.
        /// </summary>
        [Get("/api/v1/General/GetAccounts")]
        Task<HttpResponseMessage> GetAccounts([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getAccountsRequestModel")]
            GetAccountsRequestModel parameters);

        /// <summary>
        /// Takes no query model, so the only inputs the request carries are the language and
        /// authorization headers.
        /// </summary>
        [Get("/api/v1/General/GetEducationLevels")]
        Task<HttpResponseMessage> GetEducationLevels(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// A header-only lookup like GetEducationLevels. The two header strings are its only
        /// inputs.
        /// </summary>
        [Get("/api/v1/General/GetEducationStatus")]
        Task<HttpResponseMessage> GetEducationStatus(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// A school lookup whose filter properties go out as getSchoolsRequestModel-prefixed query
        /// keys.
        /// </summary>
        [Get("/api/v1/General/GetSchools")]
        Task<HttpResponseMessage> GetSchools([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getSchoolsRequestModel")]
            GetSchoolsRequestModel parameters);

        /// <summary>
        /// A school section lookup. Its model is flattened under the getSchoolSectionRequestModel
        /// prefix.
        /// </summary>
        [Get("/api/v1/General/GetSchoolSection")]
        Task<HttpResponseMessage> GetSchoolSection([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getSchoolSectionRequestModel")]
            GetSchoolSectionRequestModel parameters);

        /// <summary>
        /// A qualifications lookup with getQualificationsRequestModel-prefixed query keys.
        /// </summary>
        [Get("/api/v1/General/GetQualifications")]
        Task<HttpResponseMessage> GetQualifications([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getQualificationsRequestModel")]
            GetQualificationsRequestModel parameters);

        /// <summary>
        /// A certifications lookup whose model goes out under the getCertificationsRequestModel
        /// prefix.
        /// </summary>
        [Get("/api/v1/General/GetCertifications")]
        Task<HttpResponseMessage> GetCertifications([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getCertificationsRequestModel")]
            GetCertificationsRequestModel parameters);

        /// <summary>
        /// A languages lookup whose filter model is flattened under the getLanguagesRequestModel
        /// prefix.
        /// </summary>
        [Get("/api/v1/General/GetLanguages")]
        Task<HttpResponseMessage> GetLanguages([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getLanguagesRequestModel")]
            GetLanguagesRequestModel parameters);

        /// <summary>
        /// A language certification lookup. Its model's keys carry the
        /// getLanguageCertificationsRequestModel prefix.
        /// </summary>
        [Get("/api/v1/General/GetLanguageCertifications")]
        Task<HttpResponseMessage> GetLanguageCertifications(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getLanguageCertificationsRequestModel")]
            GetLanguageCertificationsRequestModel parameters);

        /// <summary>
        /// A header-only lookup of job work areas with no query model.
        /// </summary>
        [Get("/api/v1/General/GetJobWorkAreas")]
        Task<HttpResponseMessage> GetJobWorkAreas([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Needs only the language header and no token, so the terms text can be fetched before the
        /// applicant signs in or registers.
        /// </summary>
        [Get("/api/v1/General/GetTermsOfUse")]
        Task<HttpResponseMessage> GetTermsOfUse([Header("Accept-Language")] string languageCodeString);

        /// <summary>
        /// Like GetTermsOfUse, it takes only the language header and no Authorization argument.
        /// </summary>
        [Get("/api/v1/General/GetCareerUseAndPrivacyPolicy")]
        Task<HttpResponseMessage> GetCareerUseAndPrivacyPolicy([Header("Accept-Language")] string languageCodeString);

        /// <summary>
        /// A header-only lookup that takes both language and authorization.
        /// </summary>
        [Get("/api/v1/General/GetLanguageJobCompensation")]
        Task<HttpResponseMessage> GetLanguageJobCompensation([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// A header-only lookup of blood group types with no query model.
        /// </summary>
        [Get("/api/v1/General/GetBloodGroupTypes")]
        Task<HttpResponseMessage> GetBloodGroupTypes([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// A header-only lookup that takes both the language and authorization headers.
        /// </summary>
        [Get("/api/v1/General/GetHandicappedReasons")]
        Task<HttpResponseMessage> GetHandicappedReasons([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// The only input is variable, which Refit sends as a query parameter named variable
        /// because it has no attribute. This method adds no language or Authorization header.
        /// </summary>
        [Get("/api/v1/General/GetConfigurationVariable")]
        Task<HttpResponseMessage> GetConfigurationVariable(string variable);

        #endregion

        #region ExperienceApi

        /// <summary>
        /// Returns the signed-in applicant's work experience list. No applicant id is sent, so the
        /// applicant is identified by the Authorization value alone.
        /// </summary>
        [Get("/api/v1/Experience/GetApplicantWorkExperiences")]
        Task<HttpResponseMessage>
            GetApplicantWorkExperiences([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization);

        /// <summary>
        /// Fetches one work experience. The identifying values come from the model, flattened under
        /// the getApplicantWorkExperienceDetailRequestModel prefix.
        /// </summary>
        [Get("/api/v1/Experience/GetApplicantWorkExperienceDetail")]
        Task<HttpResponseMessage> GetApplicantWorkExperienceDetail(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getApplicantWorkExperienceDetailRequestModel")]
            GetApplicantWorkExperienceDetailRequestModel parameters);

        /// <summary>
        /// Creates a work experience entry from a JSON body serialized with the client's content
        /// serializer.
        /// </summary>
        [Post("/api/v1/Experience/CreateApplicantWorkExperience")]
        Task<HttpResponseMessage> CreateApplicantWorkExperience([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            CreateApplicantWorkExperienceRequestModel createApplicantWorkExperienceRequestModel);

        /// <summary>
        /// The deletion is a POST with a JSON body rather than an HTTP DELETE, so the record to
        /// remove is identified only by what DeleteApplicantWorkExperienceRequestModel carries.
        /// </summary>
        [Post("/api/v1/Experience/DeleteApplicantWorkExperience")]
        Task<HttpResponseMessage> DeleteApplicantWorkExperience([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            DeleteApplicantWorkExperienceRequestModel createApplicantWorkExperienceRequestModel);

        /// <summary>
        /// Updates an existing work experience by posting the full update model as JSON.
        /// </summary>
        [Post("/api/v1/Experience/UpdateApplicantWorkExperience")]
        Task<HttpResponseMessage> UpdateApplicantWorkExperience([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantWorkExperienceRequestModel updateApplicantWorkExperienceRequestModel);

        #endregion

        #region EducationApi

        /// <summary>
        /// Lists the signed-in applicant's education entries. The only inputs are the two headers.
        /// </summary>
        [Get("/api/v1/Education/GetApplicantEducationInfos")]
        Task<HttpResponseMessage>
            GetApplicantEducationInfos([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization);

        /// <summary>
        /// Fetches one education entry whose identifying values come from the model's
        /// getApplicantEducationInfoDetailRequestModel-prefixed query keys.
        /// </summary>
        [Get("/api/v1/Education/GetApplicantEducationInfoDetail")]
        Task<HttpResponseMessage> GetApplicantEducationInfoDetail(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getApplicantEducationInfoDetailRequestModel")]
            GetApplicantEducationInfoDetailRequestModel parameters);

        /// <summary>
        /// Creates an education entry from a JSON body.
        /// </summary>
        [Post("/api/v1/Education/CreateApplicantEducationInfo")]
        Task<HttpResponseMessage> CreateApplicantEducationInfo(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            CreateApplicantEducationInfoRequestModel createApplicantEducationInfoRequestModel);

        /// <summary>
        /// Removes an education entry through a POST with a JSON body. The record is identified
        /// only through the request model.
        /// </summary>
        [Post("/api/v1/Education/DeleteApplicantEducationInfo")]
        Task<HttpResponseMessage> DeleteApplicantEducationInfo(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            DeleteApplicantEducationInfoRequestModel deleteApplicantEducationInfoRequestModel);

        /// <summary>
        /// Updates an education entry by posting UpdateApplicantEducationInfoRequestModel as JSON.
        /// </summary>
        [Post("/api/v1/Education/UpdateApplicantEducationInfo")]
        Task<HttpResponseMessage> UpdateApplicantEducationInfo(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantEducationInfoRequestModel updateApplicantEducationInfoRequestModel);

        #endregion

        #region LanguageApi

        /// <summary>
        /// Lists the signed-in applicant's language entries, identified by the Authorization value
        /// only.
        /// </summary>
        [Get("/api/v1/Language/GetApplicantLanguageInfos")]
        Task<HttpResponseMessage>
            GetApplicantLanguageInfos([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization);

        /// <summary>
        /// Fetches one language entry. The model is flattened under the
        /// getApplicantLanguageInfoDetailRequestModel prefix.
        /// </summary>
        [Get("/api/v1/Language/GetApplicantLanguageInfoDetail")]
        Task<HttpResponseMessage> GetApplicantLanguageInfoDetail(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getApplicantLanguageInfoDetailRequestModel")]
            GetApplicantLanguageInfoDetailRequestModel parameters);

        /// <summary>
        /// Creates a language entry from a JSON body.
        /// </summary>
        [Post("/api/v1/Language/CreateApplicantLanguageInfo")]
        Task<HttpResponseMessage> CreateApplicantLanguageInfo(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            CreateApplicantLanguageInfoRequestModel createApplicantLanguageInfoRequestModel);

        /// <summary>
        /// Removes a language entry with a JSON POST rather than a DELETE request.
        /// </summary>
        [Post("/api/v1/Language/DeleteApplicantLanguageInfo")]
        Task<HttpResponseMessage> DeleteApplicantLanguageInfo(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            DeleteApplicantLanguageInfoRequestModel deleteApplicantLanguageInfoRequestModel);

        /// <summary>
        /// Updates a language entry by posting the update model as JSON.
        /// </summary>
        [Post("/api/v1/Language/UpdateApplicantLanguageInfo")]
        Task<HttpResponseMessage> UpdateApplicantLanguageInfo(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantLanguageInfoRequestModel updateApplicantLanguageInfoRequestModel);

        /// <summary>
        /// Reads the applicant's qualifications through the Language route. The only inputs are the
        /// two headers.
        /// </summary>
        [Get("/api/v1/Language/GetApplicantQualifications")]
        Task<HttpResponseMessage> GetApplicantQualifications(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Posts the whole ModifyApplicantQualificationsRequestModel as JSON in a single request.
        /// </summary>
        [Post("/api/v1/Language/ModifyApplicantQualifications")]
        Task<HttpResponseMessage> ModifyApplicantQualifications(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            ModifyApplicantQualificationsRequestModel modifyApplicantQualificationsRequestModel);
        
        /// <summary>
        /// Shares ModifyApplicantQualificationsRequestModel with ModifyApplicantQualifications and
        /// differs only in route, so any change to that model alters the body of both calls.
        /// </summary>
        [Post("/api/v1/Language/ModifyApplicantQualificationsForApplication")]
        Task<HttpResponseMessage> ModifyApplicantQualificationsForApplication(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            ModifyApplicantQualificationsRequestModel modifyApplicantQualificationsRequestModel);

        /// <summary>
        /// Reads the applicant's certifications through the Language route, with headers as its
        /// only input.
        /// </summary>
        [Get("/api/v1/Language/GetApplicantCertifications")]
        Task<HttpResponseMessage> GetApplicantCertifications(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Posts a ModifyApplicantCertificationsRequestModel as JSON to the Language route.
        /// </summary>
        [Post("/api/v1/Language/ModifyApplicantCertifications")]
        Task<HttpResponseMessage> ModifyApplicantCertifications(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            ModifyApplicantCertificationsRequestModel modifyApplicantQualificationsRequestModel);

        #endregion

        #region ProfileApi

        /// <summary>
        /// Reads the dashboard profile with headers only. The applicant is taken from the
        /// Authorization value.
        /// </summary>
        [Get("/api/v1/Applicant/GetApplicantDashboardProfile")]
        Task<HttpResponseMessage>
            GetApplicantDashboardProfile([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization);

        /// <summary>
        /// Reads the basic profile information that UpdateApplicantBasicProfileInfo below writes
        /// back.
        /// </summary>
        [Get("/api/v1/Applicant/GetApplicantBasicProfileInfos")]
        Task<HttpResponseMessage>
            GetApplicantBasicProfileInfos([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization);

        /// <summary>
        /// Sends the basic profile update as a JSON body using the client's serializer settings.
        /// </summary>
        [Post("/api/v1/Applicant/UpdateApplicantBasicProfileInfo")]
        Task<HttpResponseMessage>
            UpdateApplicantBasicProfileInfo([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Body(BodySerializationMethod.Json)]
                UpdateApplicantBasicProfileInfoRequestModel updateApplicantBasicProfileInfoRequestModel);

        /// <summary>
        /// A header-only read of the applicant's military status.
        /// </summary>
        [Get("/api/v1/Applicant/GetApplicantMilitaryStatus")]
        Task<HttpResponseMessage> GetApplicantMilitaryStatus(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Writes the military status by posting UpdateApplicantMilitaryStatusRequestModel as JSON.
        /// </summary>
        [Post("/api/v1/Applicant/UpdateApplicantMilitaryStatus")]
        Task<HttpResponseMessage> UpdateApplicantMilitaryStatus(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantMilitaryStatusRequestModel updateApplicantMilitaryStatusRequestModel);

        /// <summary>
        /// A header-only read of the profile preview.
        /// </summary>
        [Get("/api/v1/Applicant/GetApplicantProfilePreview")]
        Task<HttpResponseMessage> GetApplicantProfilePreview(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// A header-only read of the applicant's deficiency information.
        /// </summary>
        [Get("/api/v1/Applicant/GetApplicantDeficiencyInfo")]
        Task<HttpResponseMessage> GetApplicantDeficiencyInfo(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// A header-only read of the completed status of each stage.
        /// </summary>
        [Get("/api/v1/Applicant/GetStagesCompletedStatus")]
        Task<HttpResponseMessage> GetStagesCompletedStatus(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Reads the flag that UpdateApplicantNotHavingWorkExperienceStatus sets. No query model is
        /// sent.
        /// </summary>
        [Get("/api/v1/Applicant/GetApplicantNotHavingWorkExperienceStatus")]
        Task<HttpResponseMessage> GetApplicantNotHavingWorkExperienceStatus(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Reads the flag that UpdateApplicantNotHavingLanguageStatus sets, with headers as its
        /// only input.
        /// </summary>
        [Get("/api/v1/Applicant/GetApplicantNotHavingLanguageStatus")]
        Task<HttpResponseMessage> GetApplicantNotHavingLanguageStatus(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Sets the no-language status by posting its request model as JSON.
        /// </summary>
        [Post("/api/v1/Applicant/UpdateApplicantNotHavingLanguageStatus")]
        Task<HttpResponseMessage> UpdateApplicantNotHavingLanguageStatus(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantNotHavingLanguageStatusRequestModel updateApplicantNotHavingLanguageStatusRequestModel);

        /// <summary>
        /// Sets the no-work-experience status by posting its request model as JSON.
        /// </summary>
        [Post("/api/v1/Applicant/UpdateApplicantNotHavingWorkExperienceStatus")]
        Task<HttpResponseMessage> UpdateApplicantNotHavingWorkExperienceStatus(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantNotHavingWorkExperienceStatusRequestModel
                updateApplicantNotHavingWorkExperienceStatusRequestModel);

        /// <summary>
        /// A header-only read of the CV status that UpdateApplicantCVStatus writes.
        /// </summary>
        [Get("/api/v1/Applicant/GetApplicantCVStatus")]
        Task<HttpResponseMessage> GetApplicantCVStatus(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Writes the CV status with a JSON body.
        /// </summary>
        [Post("/api/v1/Applicant/UpdateApplicantCVStatus")]
        Task<HttpResponseMessage> UpdateApplicantCVStatus(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantCVStatusRequestModel updateApplicantCVStatusRequestModel);

        /// <summary>
        /// The photo travels inside a JSON body rather than as multipart content, so the image
        /// reaches the server as whatever UploadApplicantProfilePhotoRequestModel serializes to in
        /// JSON.
        /// </summary>
        [Post("/api/v1/Applicant/UploadApplicantProfilePhoto")]
        Task<HttpResponseMessage> UploadApplicantProfilePhoto(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UploadApplicantProfilePhotoRequestModel uploadApplicantProfilePhotoRequestModel);

        /// <summary>
        /// Lists the jobs the applicant has applied to, with no query parameters.
        /// </summary>
        [Get("/api/v1/Applicant/GetAppliedJobs")]
        Task<HttpResponseMessage> GetAppliedJobs([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Lists the passed applied jobs. Like GetAppliedJobs, it takes headers only.
        /// </summary>
        [Get("/api/v1/Applicant/GetPassedAppliedJobs")]
        Task<HttpResponseMessage> GetPassedAppliedJobs([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Creates an email subscription by posting its model as JSON with both headers.
        /// </summary>
        [Post("/api/v1/Applicant/CreateApplicantEmailSubscription")]
        Task<HttpResponseMessage> CreateApplicantEmailSubscription(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            CreateApplicantEmailSubscriptionRequestModel parameters);

        /// <summary>
        /// Takes no Authorization argument, so a new password can be submitted without a session
        /// token. The JSON model alone carries what identifies the applicant.
        /// </summary>
        [Post("/api/v1/Applicant/CreateNewApplicantPassword")]
        Task<HttpResponseMessage> CreateNewApplicantPassword(
            [Header("Accept-Language")] string languageCodeString,
            [Body(BodySerializationMethod.Json)]
            CreateNewApplicantPasswordRequestModel parameters);

        /// <summary>
        /// A header-only read of the applicant's CV.
        /// </summary>
        [Get("/api/v1/Applicant/GetApplicantCV")]
        Task<HttpResponseMessage> GetApplicantCV([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Like the profile photo, the CV is sent inside a JSON body, not as multipart form data.
        /// </summary>
        [Post("/api/v1/Applicant/UploadApplicantCV")]
        Task<HttpResponseMessage> UploadApplicantCV(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UploadApplicantCVRequestModel parameters);

        /// <summary>
        /// Removes the CV through a POST with a JSON body. What to delete is given by
        /// DeleteApplicantCVRequestModel.
        /// </summary>
        [Post("/api/v1/Applicant/DeleteApplicantCV")]
        Task<HttpResponseMessage> DeleteApplicantCV([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization, [Body(BodySerializationMethod.Json)]
            DeleteApplicantCVRequestModel parameters);

        /// <summary>
        /// Posts the applicant's approval of their information as JSON.
        /// </summary>
        [Post("/api/v1/Applicant/ApproveApplicantInformation")]
        Task<HttpResponseMessage> ApproveApplicantInformation(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            ApproveApplicantInformationRequestModel parameters);

        /// <summary>
        /// A header-only read of the applicant's handicapped information.
        /// </summary>
        [Get("/api/v1/Applicant/GetApplicantHandicapped")]
        Task<HttpResponseMessage> GetApplicantHandicapped([Header("Accept-Language")]
            string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Writes the handicapped information by posting ModifyApplicantHandicappedRequestModel as
        /// JSON.
        /// </summary>
        [Post("/api/v1/Applicant/ModifyApplicantHandicapped")]
        Task<HttpResponseMessage>
            ModifyApplicantHandicapped([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Body(BodySerializationMethod.Json)]
                ModifyApplicantHandicappedRequestModel parameters);

        /// <summary>
        /// A POST with no body parameter. The request carries only the two headers, and the
        /// Authorization value alone decides whose photo is removed.
        /// </summary>
        [Post("/api/v1/Applicant/DeleteApplicantProfilePhoto")]
        Task<HttpResponseMessage>
            DeleteApplicantProfilePhoto([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization);

        /// <summary>
        /// A header-only read of the notification settings that the next two calls change.
        /// </summary>
        [Get("/api/v1/Applicant/GetApplicantNotificationStatus")]
        Task<HttpResponseMessage> GetApplicantNotificationStatus(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Changes only the mobile notification setting. Email notifications have their own
        /// separate route below.
        /// </summary>
        [Post("/api/v1/Applicant/ChangeApplicantMobileNotificationStatus")]
        Task<HttpResponseMessage> ChangeApplicantMobileNotificationStatus(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            ChangeApplicantMobileNotificationStatusRequestModel parameters);

        /// <summary>
        /// Changes only the email notification setting with a JSON body.
        /// </summary>
        [Post("/api/v1/Applicant/ChangeApplicantEmailNotificationStatus")]
        Task<HttpResponseMessage> ChangeApplicantEmailNotificationStatus(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            ChangeApplicantEmailNotificationStatusRequestModel parameters);
        
        /// <summary>
        /// A header-only check tied to the applicant behind the Authorization value.
        /// </summary>
        [Get("/api/v1/Applicant/CheckIfApplicantHiredToJob")]
        Task<HttpResponseMessage> CheckIfApplicantHiredToJob(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// A header-only validity check with no query parameters.
        /// </summary>
        [Get("/api/v1/Applicant/CheckApplicantIsValid")]
        Task<HttpResponseMessage> CheckApplicantIsValid(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// A header-only check of whether the applicant has approved their information.
        /// </summary>
        [Get("/api/v1/Applicant/CheckApplicantIfApprovedInformation")]
        Task<HttpResponseMessage> CheckApplicantIfApprovedInformation(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);
        #endregion

        #region JobApi
        /// <summary>
        /// The job search filters are flattened into query keys under the
        /// getJobsBySearchRequestModel prefix, so every filter travels in the URL.
        /// </summary>
        [Get("/api/v1/Job/GetJobsBySearch")]
        Task<HttpResponseMessage>
            GetJobsBySearch([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Query(".", "getJobsBySearchRequestModel")]
                GetJobsBySearchRequestModel parameters);
        
        /// <summary>
        /// Reads prestige jobs with the model flattened under the getPrestigeJobRequestModel
        /// prefix.
        /// </summary>
        [Get("/api/v1/Job/GetPrestigeJob")]
        Task<HttpResponseMessage>
            GetPrestigeJob([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Query(".", "getPrestigeJobRequestModel")]
                GetPrestigeJobRequestModel parameters);
        
        /// <summary>
        /// Fetches prestige job details. The identifying values are in
        /// getPrestigeJobDetailRequestModel-prefixed query keys.
        /// </summary>
        [Get("/api/v1/Job/GetPrestigeJobDetail")]
        Task<HttpResponseMessage>
            GetPrestigeJobDetail([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Query(".", "getPrestigeJobDetailRequestModel")]
                GetPrestigeJobDetailRequestModel parameters);

        /// <summary>
        /// Fetches a job's details from the getJobDetailRequestModel-prefixed query keys.
        /// </summary>
        [Get("/api/v1/Job/GetJobDetail")]
        Task<HttpResponseMessage>
            GetJobDetail([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Query(".", "getJobDetailRequestModel")]
                GetJobDetailRequestModel parameters);
        
        /// <summary>
        /// Reads the bonus amount for the model's values, sent as
        /// getBonusAmountRequestModel-prefixed query keys.
        /// </summary>
        [Get("/api/v1/Job/GetBonusAmount")]
        Task<HttpResponseMessage>
            GetBonusAmount([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Query(".", "getBonusAmountRequestModel")]
                GetBonusAmountRequestModel parameters);
        #endregion
        
        #region ApplicationApi
        /// <summary>
        /// Submits an application by posting ApplyJobRequestModel as JSON.
        /// </summary>
        [Post("/api/v1/Application/ApplyJob")]
        Task<HttpResponseMessage> ApplyJob([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            ApplyJobRequestModel applyJobRequestModel);
        
        /// <summary>
        /// Withdraws an application with a JSON body. Together with ApplyJob, these are the only
        /// two application writes in this contract.
        /// </summary>
        [Post("/api/v1/Application/WithdrawApplication")]
        Task<HttpResponseMessage> WithdrawApplication([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            WithdrawApplicationRequestModel applyJobRequestModel);
        #endregion

        #region TimelineApi
        
        /// <summary>
        /// Posts SetApplicationTimelineToNextStepRequestModel as JSON. Which application and step
        /// are meant is carried only by that model.
        /// </summary>
        [Post("/api/v1/Timeline/SetApplicationTimelineToNextStep")]
        Task<HttpResponseMessage> SetApplicationTimelineToNextStep([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)] SetApplicationTimelineToNextStepRequestModel
                setApplicationTimelineToNextStepRequestModel);

        /// <summary>
        /// Reads the start stage. The model is flattened under the
        /// getHorizontalStartStageRequestModel prefix.
        /// </summary>
        [Get("/api/v1/Timeline/GetHorizontalStartStage")]
        Task<HttpResponseMessage>
            GetHorizontalStartStage([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Query(".", "getHorizontalStartStageRequestModel")]
                GetHorizontalStartStageRequestModel parameters);

        /// <summary>
        /// Reads the application stage with getHorizontalApplicationStageRequestModel-prefixed
        /// query keys.
        /// </summary>
        [Get("/api/v1/Timeline/GetHorizontalApplicationStage")]
        Task<HttpResponseMessage> GetHorizontalApplicationStage(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getHorizontalApplicationStageRequestModel")]
            GetHorizontalApplicationStageRequestModel parameters);

        /// <summary>
        /// Reads the tool process stage with getHorizontalToolProcessStageRequestModel-prefixed
        /// query keys.
        /// </summary>
        [Get("/api/v1/Timeline/GetHorizontalToolProcessStage")]
        Task<HttpResponseMessage> GetHorizontalToolProcessStage(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getHorizontalToolProcessStageRequestModel")]
            GetHorizontalToolProcessStageRequestModel parameters);

        /// <summary>
        /// Reads the interview stage with getHorizontalInterviewStageRequestModel-prefixed query
        /// keys.
        /// </summary>
        [Get("/api/v1/Timeline/GetHorizontalInterviewStage")]
        Task<HttpResponseMessage> GetHorizontalInterviewStage(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getHorizontalInterviewStageRequestModel")]
            GetHorizontalInterviewStageRequestModel parameters);
        
        /// <summary>
        /// Posts an AddOrUpdateInterviewSlotRequestModel as JSON to the add-slot route. This
        /// contract has no separate route for updating a slot.
        /// </summary>
        [Post("/api/v1/Timeline/InterviewAddSlot")]
        Task<HttpResponseMessage> InterviewAddSlot(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            AddOrUpdateInterviewSlotRequestModel createInterviewSlotModel);

        /// <summary>
        /// Reads the offer stage. The model goes out under the getHorizontalOfferStageRequestModel
        /// prefix.
        /// </summary>
        [Get("/api/v1/Timeline/GetHorizontalOfferStage")]
        Task<HttpResponseMessage> GetHorizontalOfferStage(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getHorizontalOfferStageRequestModel")]
            GetHorizontalOfferStageRequestModel parameters);

        /// <summary>
        /// Reads the evaluation stage with getHorizontalEvaluationStageRequestModel-prefixed query
        /// keys.
        /// </summary>
        [Get("/api/v1/Timeline/GetHorizontalEvaluationStage")]
        Task<HttpResponseMessage> GetHorizontalEvaluationStage(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getHorizontalEvaluationStageRequestModel")]
            GetHorizontalEvaluationStageRequestModel parameters);

        /// <summary>
        /// A header-only read of the personal information that UpdateApplicantPersonalInformation
        /// writes.
        /// </summary>
        [Get("/api/v1/Timeline/GetApplicantPersonalInformation")]
        Task<HttpResponseMessage> GetApplicantPersonalInformation(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Writes personal information by posting its request model as JSON.
        /// </summary>
        [Post("/api/v1/Timeline/UpdateApplicantPersonalInformation")]
        Task<HttpResponseMessage> UpdateApplicantPersonalInformation(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantPersonalInformationRequestModel parameters);

        /// <summary>
        /// A header-only read of the emergency contact.
        /// </summary>
        [Get("/api/v1/Timeline/GetApplicantEmergencyContact")]
        Task<HttpResponseMessage> GetApplicantEmergencyContact(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Writes the emergency contact with a JSON body.
        /// </summary>
        [Post("/api/v1/Timeline/UpdateApplicantEmergencyContact")]
        Task<HttpResponseMessage> UpdateApplicantEmergencyContact(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantEmergencyContactRequestModel parameters);

        /// <summary>
        /// Lists company contacts. The filter model goes out under the
        /// getApplicantCompanyContactsRequestModel prefix.
        /// </summary>
        [Get("/api/v1/Timeline/GetApplicantCompanyContacts")]
        Task<HttpResponseMessage> GetApplicantCompanyContacts(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getApplicantCompanyContactsRequestModel")]
            GetApplicantCompanyContactsRequestModel parameters);

        /// <summary>
        /// Creates a company contact from a JSON body.
        /// </summary>
        [Post("/api/v1/Timeline/CreateApplicantCompanyContact")]
        Task<HttpResponseMessage> CreateApplicantCompanyContact(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            CreateApplicantCompanyContactRequestModel parameters);

        /// <summary>
        /// Fetches one company contact whose identifying values come from
        /// getApplicantCompanyContactDetailRequestModel-prefixed query keys.
        /// </summary>
        [Get("/api/v1/Timeline/GetApplicantCompanyContactDetail")]
        Task<HttpResponseMessage> GetApplicantCompanyContactDetail(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getApplicantCompanyContactDetailRequestModel")]
            GetApplicantCompanyContactDetailRequestModel parameters);

        /// <summary>
        /// Updates a company contact by posting its model as JSON.
        /// </summary>
        [Post("/api/v1/Timeline/UpdateApplicantCompanyContact")]
        Task<HttpResponseMessage> UpdateApplicantCompanyContact(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantCompanyContactRequestModel parameters);

        /// <summary>
        /// Removes a company contact with a JSON POST rather than a DELETE request.
        /// </summary>
        [Post("/api/v1/Timeline/DeleteApplicantCompanyContact")]
        Task<HttpResponseMessage> DeleteApplicantCompanyContact(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            DeleteApplicantCompanyContactRequestModel parameters);

        /// <summary>
        /// A header-only read of the spouse information.
        /// </summary>
        [Get("/api/v1/Timeline/GetApplicantSpouse")]
        Task<HttpResponseMessage> GetApplicantSpouse(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Writes the spouse information with a JSON body.
        /// </summary>
        [Post("/api/v1/Timeline/UpdateApplicantSpouse")]
        Task<HttpResponseMessage> UpdateApplicantSpouse(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantSpouseRequestModel parameters);

        /// <summary>
        /// A header-only read of other personal information.
        /// </summary>
        [Get("/api/v1/Timeline/GetApplicantOtherPersonalInformation")]
        Task<HttpResponseMessage> GetApplicantOtherPersonalInformation(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization);

        /// <summary>
        /// Writes other personal information by posting its request model as JSON.
        /// </summary>
        [Post("/api/v1/Timeline/UpdateApplicantOtherPersonalInformation")]
        Task<HttpResponseMessage> UpdateApplicantOtherPersonalInformation(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantOtherPersonalInformationRequestModel parameters);

        /// <summary>
        /// Lists evaluation documents, with the model flattened under the
        /// getEvaluationRequiredDocumentListRequestModel prefix.
        /// </summary>
        [Get("/api/v1/Timeline/GetEvaluationRequiredDocumentList")]
        Task<HttpResponseMessage> GetEvaluationRequiredDocumentList(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getEvaluationRequiredDocumentListRequestModel")]
            GetEvaluationRequiredDocumentListRequestModel parameters);

        /// <summary>
        /// Adds an evaluation document. Any file content travels inside the JSON body.
        /// </summary>
        [Post("/api/v1/Timeline/CreateEvaluationRequiredDocument")]
        Task<HttpResponseMessage> CreateEvaluationRequiredDocument(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            CreateEvaluationRequiredDocumentRequestModel parameters);

        /// <summary>
        /// Removes an evaluation document through a JSON POST.
        /// </summary>
        [Post("/api/v1/Timeline/DeleteEvaluationRequiredDocument")]
        Task<HttpResponseMessage> DeleteEvaluationRequiredDocument(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            DeleteEvaluationRequiredDocumentRequestModel parameters);

        /// <summary>
        /// Reads the preboarding stage with getHorizontalPreboardingStageRequestModel-prefixed
        /// query keys.
        /// </summary>
        [Get("/api/v1/Timeline/GetHorizontalPreboardingStage")]
        Task<HttpResponseMessage> GetHorizontalPreboardingStage(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getHorizontalPreboardingStageRequestModel")]
            GetHorizontalPreboardingStageRequestModel parameters);

        // Onboarding Module
        [Get("/api/v1/Timeline/GetApplicationJobOffer")]
        Task<HttpResponseMessage> GetApplicationJobOffer(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getApplicationJobOfferRequestModel")]
            GetApplicationJobOfferRequestModel parameters);

        /// <summary>
        /// Although grouped with the timeline calls, this one targets the Applicant route. Its
        /// model goes out as getApplicantTablePictureRequestModel-prefixed query keys.
        /// </summary>
        [Get("/api/v1/Applicant/GetApplicantTablePicture")]
        Task<HttpResponseMessage> GetApplicantTablePicture(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getApplicantTablePictureRequestModel")]
            GetApplicantTablePictureRequestModel parameters);

        /// <summary>
        /// Reads the onboarding buddy with the model flattened under the
        /// getOnBoardingBuddyRequestModel prefix.
        /// </summary>
        [Get("/api/v1/Timeline/GetOnBoardingBuddy")]
        Task<HttpResponseMessage> GetOnBoardingBuddy(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getOnBoardingBuddyRequestModel")]
            GetOnBoardingBuddyRequestModel parameters);

        /// <summary>
        /// Reads the business card using getApplicantBusinessCardRequestModel-prefixed query keys.
        /// </summary>
        [Get("/api/v1/Timeline/GetApplicantBusinessCard")]
        Task<HttpResponseMessage> GetApplicantBusinessCard(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getApplicantBusinessCardRequestModel")]
            GetApplicantBusinessCardRequestModel parameters);

        /// <summary>
        /// Writes the business card by posting UpdateApplicantBusinessCardRequestModel as JSON.
        /// </summary>
        [Post("/api/v1/Timeline/UpdateApplicantBusinessCard")]
        Task<HttpResponseMessage> UpdateApplicantBusinessCard(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantBusinessCardRequestModel parameters);

        /// <summary>
        /// Lists preboarding documents. The model goes out under the
        /// getPreboardingRequiredDocumentListRequestModel prefix.
        /// </summary>
        [Get("/api/v1/Timeline/GetPreboardingRequiredDocumentList")]
        Task<HttpResponseMessage> GetPreboardingRequiredDocumentList(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getPreboardingRequiredDocumentListRequestModel")]
            GetPreboardingRequiredDocumentListRequestModel parameters);

        /// <summary>
        /// Adds a preboarding document through a JSON body.
        /// </summary>
        [Post("/api/v1/Timeline/CreatePreboardingRequiredDocument")]
        Task<HttpResponseMessage> CreatePreboardingRequiredDocument(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            CreatePreboardingRequiredDocumentRequestModel parameters);
        
        /// <summary>
        /// Removes a preboarding document with a JSON POST.
        /// </summary>
        [Post("/api/v1/Timeline/DeletePreboardingRequiredDocument")]
        Task<HttpResponseMessage> DeletePreboardingRequiredDocument(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            DeletePreboardingRequiredDocumentRequestModel parameters);
        
        /// <summary>
        /// Lists references, with the model flattened under the getApplicantReferencesRequestModel
        /// prefix.
        /// </summary>
        [Get("/api/v1/Timeline/GetApplicantReferences")]
        Task<HttpResponseMessage> GetApplicantReferences(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getApplicantReferencesRequestModel")]
            GetApplicantReferencesRequestModel parameters);
        
        /// <summary>
        /// Fetches one reference whose identifying values come from
        /// getApplicantReferenceDetailRequestModel-prefixed query keys.
        /// </summary>
        [Get("/api/v1/Timeline/GetApplicantReferenceDetail")]
        Task<HttpResponseMessage> GetApplicantReferenceDetail(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getApplicantReferenceDetailRequestModel")]
            GetApplicantReferenceDetailRequestModel parameters);

        /// <summary>
        /// Creates a reference from a JSON body.
        /// </summary>
        [Post("/api/v1/Timeline/CreateApplicantReference")]
        Task<HttpResponseMessage> CreateApplicantReference(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            CreateApplicantReferenceRequestModel createApplicantReferenceRequestModel);
        
        /// <summary>
        /// Updates a reference by posting its model as JSON.
        /// </summary>
        [Post("/api/v1/Timeline/UpdateApplicantReference")]
        Task<HttpResponseMessage> UpdateApplicantReference(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            UpdateApplicantReferenceRequestModel updateApplicantReferenceRequestModel);
        
        /// <summary>
        /// Removes a reference through a JSON POST, not an HTTP DELETE.
        /// </summary>
        [Post("/api/v1/Timeline/DeleteApplicantReference")]
        Task<HttpResponseMessage> DeleteApplicantReference(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Body(BodySerializationMethod.Json)]
            DeleteApplicantReferenceRequestModel deleteApplicantReferenceRequestModel);
        
        /// <summary>
        /// Reads the vertical timeline. The model is flattened under the
        /// getVerticalTimelineRequestModel prefix.
        /// </summary>
        [Get("/api/v1/Timeline/GetVerticalTimeline")]
        Task<HttpResponseMessage> GetVerticalTimeline(
            [Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization,
            [Query(".", "getVerticalTimelineRequestModel")]
            GetVerticalTimelineRequestModel parameters);
        
        
        #endregion

        #region SettingApi

        /// <summary>
        /// Changes the password of the applicant behind the Authorization value by posting a JSON
        /// body.
        /// </summary>
        [Post("/api/v1/Applicant/ChangeApplicantPassword")]
        Task<HttpResponseMessage> ChangeApplicantPassword([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization, [Body(BodySerializationMethod.Json)]
            ChangeApplicantPasswordRequestModel changeApplicantPasswordRequestModel);

        /// <summary>
        /// Closes the account through a JSON POST carrying CloseApplicantAccountRequestModel.
        /// </summary>
        [Post("/api/v1/Applicant/CloseApplicantAccount")]
        Task<HttpResponseMessage> CloseApplicantAccount([Header("Accept-Language")] string languageCodeString,
            [Header("Authorization")] string authorization, [Body(BodySerializationMethod.Json)]
            CloseApplicantAccountRequestModel closeApplicantAccountRequestModel);
        #endregion

        #region Message

        /// <summary>
        /// A header-only read of every message for the applicant behind the token.
        /// </summary>
        [Get("/api/v1/Message/GetAllApplicantMessages")]
        Task<HttpResponseMessage>
            GetAllApplicantMessages([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization);
        
        /// <summary>
        /// Reads one application's messages. The model goes out under the
        /// getMessagesOfApplicationRequestModel prefix.
        /// </summary>
        [Get("/api/v1/Message/GetMessagesOfApplication")]
        Task<HttpResponseMessage>
            GetMessagesOfApplication([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Query(".", "getMessagesOfApplicationRequestModel")]
                GetMessagesOfApplicationRequestModel parameters);
        
        /// <summary>
        /// Posts the read-status change as JSON. Which messages are affected is carried only by
        /// SetMessagesReadStatusRequestModel.
        /// </summary>
        [Post("/api/v1/Message/SetMessagesReadStatus")]
        Task<HttpResponseMessage>
            SetMessagesReadStatus([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Body(BodySerializationMethod.Json)]
                SetMessagesReadStatusRequestModel setMessagesReadStatusRequestModel);
        
        /// <summary>
        /// Sends a new message by posting CreateMessageRequestModel as JSON.
        /// </summary>
        [Post("/api/v1/Message/CreateMessage")]
        Task<HttpResponseMessage>
            CreateMessage([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Body(BodySerializationMethod.Json)]
                CreateMessageRequestModel createMessageRequestModel);
        
        /// <summary>
        /// A header-only read of the unread message count.
        /// </summary>
        [Get("/api/v1/Message/GetApplicantUnReadMessagesCount")]
        Task<HttpResponseMessage>
            GetApplicantUnReadMessagesCount([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization);
        
        #endregion

        #region Survey

        /// <summary>
        /// Reads a survey session's questions, with the model flattened under the
        /// getSurveySessionQuestionListRequestModel prefix.
        /// </summary>
        [Get("/api/v1/Survey/GetSurveySessionQuestionList")]
        Task<HttpResponseMessage>
            GetSurveySessionQuestionList([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Query(".", "getSurveySessionQuestionListRequestModel")]
                GetSurveySessionQuestionListRequestModel parameters);
        
        /// <summary>
        /// Posts a list of answers in a single JSON body. SetSurveySessionAnswer below posts a
        /// single answer.
        /// </summary>
        [Post("/api/v1/Survey/SetSurveySessionQuestionAnswerList")]
        Task<HttpResponseMessage>
            SetSurveySessionQuestionAnswerList([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Body(BodySerializationMethod.Json)]
                SetSurveySessionQuestionAnswerListRequestModel
                    setSurveySessionQuestionAnswerListRequestModel);
        
        /// <summary>
        /// Checks a survey session using checkSurveySessionRequestModel-prefixed query keys.
        /// </summary>
        [Get("/api/v1/Survey/CheckSurveySession")]
        Task<HttpResponseMessage>
            CheckSurveySession([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Query(".", "checkSurveySessionRequestModel")]
                CheckSurveySessionRequestModel parameters);
        
        /// <summary>
        /// Updates a survey session by posting UpdateSurveySessionRequestModel as JSON.
        /// </summary>
        [Post("/api/v1/Survey/UpdateSurveySession")]
        Task<HttpResponseMessage>
            UpdateSurveySession([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Body(BodySerializationMethod.Json)]
                UpdateSurveySessionRequestModel updateSurveySessionRequestModel);
        
        /// <summary>
        /// Posts one answer as JSON, as opposed to the list that SetSurveySessionQuestionAnswerList
        /// sends.
        /// </summary>
        [Post("/api/v1/Survey/SetSurveySessionAnswer")]
        Task<HttpResponseMessage>
            SetSurveySessionAnswer([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Body(BodySerializationMethod.Json)]
                SetSurveySessionAnswerRequestModel setSurveySessionAnswerRequestModel);

        #endregion

        #region DeviceInfo
       
        /// <summary>
        /// Sends the device push token inside a JSON body to the Applicant route, together with the
        /// language and authorization headers.
        /// </summary>
        [Post("/api/v1/Applicant/ModifyApplicantPushToken")]
        Task<HttpResponseMessage>
            ModifyApplicantPushToken([Header("Accept-Language")] string languageCodeString,
                [Header("Authorization")] string authorization,
                [Body(BodySerializationMethod.Json)]
                ModifyApplicantPushTokenRequestModel modifyApplicantPushTokenRequestModel);
        
        #endregion

        #region Blog
        /// <summary>
        /// Takes no parameters at all, so this method adds no Accept-Language or Authorization
        /// header and sends a bare GET.
        /// </summary>
        [Get("/api/v1/Blog/GetPrimaryBlogPicture")]
        Task<HttpResponseMessage>
            GetPrimaryBlogPicture();
        #endregion
    }
}
