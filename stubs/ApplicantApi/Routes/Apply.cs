// Stand-in for the applicant API server: the routes of applying to a job (what a position asks
// before one applies, its survey and the answers to it, the application itself).
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicantApp.Services.ApiModels.Application;
using ApplicantApp.Services.ApiModels.Profile.Competence;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ApplicantApi.Routes
{
    public static class Apply
    {
        public static void Map(WebApplication app, Store store)
        {
            // The position's required qualifications and the survey it asks.
            app.MapGet("/api/v1/General/GetApplicationCompleteControl", (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = Api.ReadQuery<GetApplicationCompleteRequestModel>(request, "applicationCompleteControlRequestModel");
                return Api.Ok(new GetApplicationCompleteControlResponseModel
                {
                    QualificationControls = store.JobQualifications.TryGetValue(model.JobId, out var qualifications) ? qualifications : new List<GetJobQualificationControl>(),
                    SurveySessionList = SurveysOf(store, model.JobId)
                });
            });

            // The whole list of the applicant's qualifications, with those the position requires
            // rated.
            app.MapPost("/api/v1/Language/ModifyApplicantQualificationsForApplication", async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = await Api.ReadJson<ModifyApplicantQualificationsRequestModel>(request);
                var competences = store.CompetencesOf(applicant);
                competences.Qualifications = model.ApplicantQualifications ?? new List<QualificationsModel>();
                competences.OtherQualifications = model.ApplicantOtherQualifications ?? new List<string>();
                return Api.Ok(new ModifyApplicantQualificationsResponseModel());
            });

            app.MapGet("/api/v1/Survey/CheckSurveySession", (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = Api.ReadQuery<CheckSurveySessionRequestModel>(request, "checkSurveySessionRequestModel");
                var surveys = SurveysOf(store, model.JobId);
                return Api.Ok(new GetSurveySessionQuestionsListsOutModel { HasJobSurvey = surveys.Any(), JobId = model.JobId, SurveySessionList = surveys });
            });

            // The answers are kept under an id of their own, which UpdateSurveySession links to the
            // application.
            app.MapPost("/api/v1/Survey/SetSurveySessionAnswer", async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = await Api.ReadJson<SetSurveySessionAnswerRequestModel>(request);
                if (!store.JobSurveys.Values.Any(s => s.SurveySessionID == model.SurveySessionId))
                    return Api.Error("Anket bulunamadı.");
                var answers = new SurveyAnswerSet
                {
                    Id = Guid.NewGuid(),
                    ApplicantId = applicant.Id,
                    SurveySessionId = model.SurveySessionId,
                    Answers = model.Answers ?? new List<Answer>()
                };
                store.SurveyAnswers.Add(answers);
                return Api.Ok(new SetSurveySessionQuestionAnswerListResponseModelForApplication { SurveySessionID = answers.Id });
            });

            app.MapPost("/api/v1/Survey/UpdateSurveySession", async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = await Api.ReadJson<UpdateSurveySessionRequestModel>(request);
                var answers = store.SurveyAnswers.FirstOrDefault(a => a.Id == model.SurveySessionId && a.ApplicantId == applicant.Id);
                if (answers == null)
                    return Api.Error("Anket cevapları bulunamadı.");
                answers.ApplicationId = model.ApplicationId;
                return Api.Ok(new UpdateSurveySessionResponseModel());
            });

            // A new application at the first stage.
            app.MapPost("/api/v1/Application/ApplyJob", async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = await Api.ReadJson<ApplyJobRequestModel>(request);
                var job = store.JobAds.FirstOrDefault(j => j.JobId == model.JobId);
                if (job == null)
                    return Api.Error("İlan bulunamadı.");
                if (store.HasApplied(applicant.Id, job.Id))
                    return Api.Error("Bu ilana daha önce başvurdun.");
                store.AppliedJobAds.Add(new AppliedJobAd { ApplicantId = applicant.Id, JobAdId = job.Id });
                return Api.Ok(new ApplyJobResponseModel { ApplicationId = store.AddApplication(applicant, job).Id });
            });
        }

        static List<SurveySessionModel> SurveysOf(Store store, Guid jobId)
        {
            return store.JobSurveys.TryGetValue(jobId, out var survey) ? new List<SurveySessionModel> { survey } : new List<SurveySessionModel>();
        }
    }
}
