// Stand-in for the applicant API server: the applications tab's and the application page's routes (applied jobs, timelines, stages, interviews, references).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Application;
using ApplicantApp.Services.ApiModels.Timeline;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ApplicantApi.Routes
{
    public static class Applications
    {
        const string timeline = "/api/v1/Timeline/";

        static readonly Dictionary<ApplicationStageCategories, string> stageNames = new Dictionary<ApplicationStageCategories, string>
        {
            [ApplicationStageCategories.Application] = "Başvuru",
            [ApplicationStageCategories.ToolProcess] = "Online Uygulamalar",
            [ApplicationStageCategories.Interviews] = "Görüşmeler",
            [ApplicationStageCategories.Offer] = "Teklif",
            [ApplicationStageCategories.Evaluation] = "Onay",
            [ApplicationStageCategories.PreBoarding] = "Son Hazırlıklar"
        };

        public static void Map(WebApplication app, Store store)
        {
            #region Applications tab

            app.MapGet("/api/v1/Applicant/GetAppliedJobs", (HttpRequest request) =>
                List(request, store, false, items => new GetAppliedJobsResponseModel { AppliedJobs = items }));

            app.MapGet("/api/v1/Applicant/GetPassedAppliedJobs", (HttpRequest request) =>
                List(request, store, true, items => new GetPassedAppliedJobsResponseModel { PassedAppliedJobs = items }));

            // Only an application not yet in process.
            Post<WithdrawApplicationRequestModel>(app, store, "/api/v1/Application/WithdrawApplication", m => m.ApplicationId, (application, model) =>
            {
                if (application.IsPassed || application.Stage > ApplicationStageCategories.Application)
                    return Api.Error("Süreci başlamış bir başvuruyu geri çekemezsin.");
                application.Withdrawn = true;
                application.LastUpdatedDate = DateTime.Now;
                return Api.Ok(new WithdrawApplicationResponseModel());
            });

            #endregion

            #region Timeline

            Get(app, store, "GetVerticalTimeline", "getVerticalTimelineRequestModel", (application, request) =>
            {
                var response = new GetVerticalTimelineResponseModel();
                foreach (var name in stageNames.Where(s => s.Key != ApplicationStageCategories.ToolProcess || application.JourneyType != (int)JourneyType.Experienced))
                    response.Processes.Add(new ProcessItemModel
                    {
                        Name = name.Value,
                        StageValue = name.Key,
                        Status = name.Key < application.Stage ? ProcessStatus.Passed : name.Key == application.Stage ? ProcessStatus.Current : ProcessStatus.Future,
                        ProcessItems = (application.StageOf(name.Key)?.History ?? new List<ProcessItem>())
                            .Select(p => new ProcessItem { Description = p.Description, Date = p.Date, DateText = DateText(p.Date) }).ToList()
                    });
                return Api.Ok(response);
            });

            Stage<GetHorizontalStartStageResponseModel>(app, store, "Start", ApplicationStageCategories.Start);
            Stage<GetHorizontalApplicationStageResponseModel>(app, store, "Application", ApplicationStageCategories.Application);
            Stage<GetHorizontalToolProcessStageResponseModel>(app, store, "ToolProcess", ApplicationStageCategories.ToolProcess);
            Stage<GetHorizontalInterviewStageResponseModel>(app, store, "Interview", ApplicationStageCategories.Interviews);
            Stage<GetHorizontalOfferStageResponseModel>(app, store, "Offer", ApplicationStageCategories.Offer);
            Stage<GetHorizontalEvaluationStageResponseModel>(app, store, "Evaluation", ApplicationStageCategories.Evaluation);
            Stage<GetHorizontalPreboardingStageResponseModel>(app, store, "Preboarding", ApplicationStageCategories.PreBoarding);

            // The stage's message offered to move on.
            Post<SetApplicationTimelineToNextStepRequestModel>(app, store, timeline + "SetApplicationTimelineToNextStep", m => m.ApplicationId, (application, model) =>
            {
                var stage = application.Stages.FirstOrDefault(s => s.ApplicationTimelineId == model.ApplicationTimelineId);
                if (application.IsPassed || stage == null || !stage.RequiredUserInterActions || stage.ApplicantInteracted || !application.MoveOn(stage))
                    return Api.Error("Bu aşamada yapılacak bir işlem yok.");
                return Api.Ok(new SetApplicationTimelineToNextStepResponseModel());
            });

            // Books a collective interview's slot (in place of one booked before).
            Post<AddOrUpdateInterviewSlotRequestModel>(app, store, timeline + "InterviewAddSlot", m => m.ApplicationId, (application, model) =>
            {
                var interview = application.StageOf(ApplicationStageCategories.Interviews)?.Interviews
                    .FirstOrDefault(i => i.CollectiveInterviews.Any(c => c.Id == model.SlotId.ToString()));
                var slot = interview?.CollectiveInterviews.First(c => c.Id == model.SlotId.ToString());
                if (slot == null || slot.RemainingQuota <= 0)
                    return Api.Error("Bu görüşme zamanında yer kalmadı.");
                foreach (var booked in interview.CollectiveInterviews.Where(c => application.BookedSlots.Remove(c.Id)))
                    booked.RemainingQuota++;
                slot.RemainingQuota--;
                application.BookedSlots.Add(slot.Id);
                interview.InterviewDateText = slot.Date;
                interview.Address = slot.Address;
                interview.Latitude = double.Parse(slot.Latitude, CultureInfo.InvariantCulture);
                interview.Longitude = double.Parse(slot.Longitude, CultureInfo.InvariantCulture);
                return Api.Ok(new BaseResponseModel());
            });

            #endregion

            #region References

            Get(app, store, "GetApplicantReferences", "getApplicantReferencesRequestModel", (application, request) =>
                Api.Ok(new GetApplicantReferencesResponseModel { ReferrerEmployees = application.References }));

            Get(app, store, "GetApplicantReferenceDetail", "getApplicantReferenceDetailRequestModel", (application, request) =>
            {
                var model = Api.ReadQuery<GetApplicantReferenceDetailRequestModel>(request, "getApplicantReferenceDetailRequestModel");
                var reference = application.References.FirstOrDefault(r => r.Id == model.ApplicantReferenceId);
                return reference == null ? Api.Error("Referans bulunamadı.") : Api.Ok(new GetApplicantReferenceDetailResponseModel { ApplicantReference = reference });
            });

            Post<CreateApplicantReferenceRequestModel>(app, store, timeline + "CreateApplicantReference", m => m.ApplicationId, (application, model) =>
            {
                var reference = new ReferrerEmployeeItemModel { Id = Guid.NewGuid() };
                application.References.Add(Fill(store, reference, model.Name, model.SurName, model.CountryId, model.CellPhone, model.CompanyName, model.Position));
                return Api.Ok(new CreateApplicantReferenceResponseModel { ApplicantReferrerId = reference.Id });
            });

            Post<UpdateApplicantReferenceRequestModel>(app, store, timeline + "UpdateApplicantReference", m => m.ApplicationId, (application, model) =>
            {
                var reference = application.References.FirstOrDefault(r => r.Id == model.ApplicantReferenceId);
                if (reference == null)
                    return Api.Error("Referans bulunamadı.");
                Fill(store, reference, model.Name, model.SurName, model.CountryId, model.CellPhone, model.CompanyName, model.Position);
                return Api.Ok(new UpdateApplicantReferenceResponseModel());
            });

            Post<DeleteApplicantReferenceRequestModel>(app, store, timeline + "DeleteApplicantReference", m => m.ApplicationId, (application, model) =>
                application.References.RemoveAll(r => r.Id == model.ApplicantReferenceId) == 0
                    ? Api.Error("Referans bulunamadı.")
                    : Api.Ok(new DeleteApplicantReferenceResponseModel()));

            #endregion
        }

        static IResult List(HttpRequest request, Store store, bool passed, Func<List<AppliedJobItemModel>, BaseResponseModel> response)
        {
            var applicant = Api.CurrentApplicant(request, store);
            if (applicant == null)
                return Results.Unauthorized();
            return Api.Ok(response(store.Applications.Where(a => a.ApplicantId == applicant.Id && a.IsPassed == passed)
                .OrderByDescending(a => a.LastUpdatedDate).Select(a => Item(store, a)).ToList()));
        }

        static AppliedJobItemModel Item(Store store, JobApplication application)
        {
            var ad = store.JobAds.FirstOrDefault(j => j.Id == application.JobAdId);
            return new AppliedJobItemModel
            {
                ApplicationId = application.Id,
                JobId = ad?.JobId ?? Guid.Empty,
                JobAdId = application.JobAdId,
                JobName = ad?.Title,
                JobSubDefinition = ad?.Organization,
                IsPrestige = ad?.IsPrestige == true,
                IsJobAdActive = ad != null,
                ProcessText = application.Withdrawn ? "Başvurunu geri çektin"
                    : application.IsPassed ? "Süreç sonlandı"
                    : application.UserNeedAction ? "Senden bir adım bekleniyor"
                    : stageNames[application.Stage] + " aşamasında",
                LastUpdatedDate = application.LastUpdatedDate,
                LastUpdatedText = "Son güncelleme: " + DateText(application.LastUpdatedDate),
                ApplicationStageCategory = application.Stage,
                ApplicationPreviousStageCategory = application.PreviousStage,
                UserNeedAction = application.UserNeedAction,
                TimelineDefinitionResult = application.TimelineDefinitionResult,
                JourneyType = application.JourneyType
            };
        }

        /// <summary>
        /// GetHorizontal{name}Stage: the stage's message, none for a stage the application has
        /// not reached or has no data for.
        /// </summary>
        static void Stage<T>(WebApplication app, Store store, string name, ApplicationStageCategories category) where T : BaseResponseModel, new()
        {
            Get(app, store, "GetHorizontal" + name + "Stage", "getHorizontal" + name + "StageRequestModel", (application, request) =>
            {
                var response = new T();
                typeof(T).GetProperty("Definition").SetValue(response, application.StageOf(category));
                return Api.Ok(response);
            });
        }

        static void Get(WebApplication app, Store store, string name, string prefix, Func<JobApplication, HttpRequest, IResult> answer)
        {
            Api.MapGet(app, store, timeline + name, prefix, (applicant, application, request) => answer(application, request));
        }

        static void Post<T>(WebApplication app, Store store, string route, Func<T, Guid> applicationId, Func<JobApplication, T, IResult> answer) where T : new()
        {
            Api.MapPost<T>(app, store, route, applicationId, (applicant, application, model) => answer(application, model));
        }

        static ReferrerEmployeeItemModel Fill(Store store, ReferrerEmployeeItemModel reference, string name, string surname, Guid countryId, string phone, string company, string position)
        {
            reference.Name = name;
            reference.SurName = surname;
            reference.CountryId = countryId;
            reference.CellPhoneCode = store.Lookups["Countries"].FirstOrDefault(c => c.Id == countryId)?.Description;
            reference.CellPhone = phone;
            reference.CellPhoneText = (reference.CellPhoneCode + " " + phone).Trim();
            reference.CompanyName = company;
            reference.Position = position;
            return reference;
        }

        static string DateText(DateTime date)
        {
            return date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
        }
    }
}
