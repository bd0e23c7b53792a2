// Stand-in for the applicant API server: the Message and Survey routes (conversations, messages, message surveys).
using System;
using System.Globalization;
using System.Linq;
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels.Message;
using ApplicantApp.Services.ApiModels.Survey;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ApplicantApi.Routes
{
    public static class Messages
    {
        static readonly CultureInfo turkish = new CultureInfo("tr-TR");

        public static void Map(WebApplication app, Store store)
        {
            // One row per conversation, the latest first.
            app.MapGet("/api/v1/Message/GetAllApplicantMessages", (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var response = new GetAllApplicantMessagesResponseModel();
                foreach (var conversation in store.Conversations.Where(c => c.ApplicantId == applicant.Id && c.Messages.Any())
                    .OrderByDescending(c => c.Messages.Max(m => m.Date)))
                {
                    var last = conversation.Messages.Max(m => m.Date);
                    response.ApplicationMessages.Add(new ApplicationMessageItemModel
                    {
                        ApplicationId = conversation.ApplicationId,
                        JobName = conversation.JobName,
                        HrBusinessPartnerFullName = conversation.RecruiterFullName,
                        HrBusinessPartnerOrganization = conversation.RecruiterOrganization,
                        HrBusinessPartnerPicture = conversation.RecruiterPicture,
                        Date = last,
                        DateText = DateText(last),
                        UnReadMessagesCount = conversation.Messages.Count(m => m.Direction == DirectionType.FromHR && !m.IsRead),
                        StageCategory = conversation.StageCategory
                    });
                }
                return Api.Ok(response);
            });

            app.MapGet("/api/v1/Message/GetMessagesOfApplication", (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = Api.ReadQuery<GetMessagesOfApplicationRequestModel>(request, "getMessagesOfApplicationRequestModel");
                var conversation = store.ConversationOf(applicant, model.ApplicationId);
                if (conversation == null)
                    return Api.Error("Başvuru bulunamadı.");
                var response = new GetMessagesOfApplicationResponseModel();
                response.Messages.AddRange(conversation.Messages.OrderBy(m => m.Date).Select(m => new MessageItemModel
                {
                    DirectionTypeCode = m.Direction,
                    Message = m.Text,
                    ScheduledStart = m.Date,
                    ScheduledStartText = DateText(m.Date),
                    MessageId = m.Id,
                    IsRelatedToSurvey = m.SurveySession != null,
                    SurveySessionId = m.SurveySession?.Id ?? Guid.Empty
                }));
                return Api.Ok(response);
            });

            app.MapPost("/api/v1/Message/SetMessagesReadStatus", async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = await Api.ReadJson<SetMessagesReadStatusRequestModel>(request);
                var conversation = store.ConversationOf(applicant, model.ApplicationId);
                if (conversation == null)
                    return Api.Error("Başvuru bulunamadı.");
                foreach (var message in conversation.Messages.Where(m => m.Direction == DirectionType.FromHR))
                    message.IsRead = true;
                return Api.Ok(new SetMessagesReadStatusResponseModel());
            });

            app.MapPost("/api/v1/Message/CreateMessage", async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = await Api.ReadJson<CreateMessageRequestModel>(request);
                var conversation = store.ConversationOf(applicant, model.ApplicationId);
                if (conversation == null)
                    return Api.Error("Başvuru bulunamadı.");

                var created = new ConversationMessage
                {
                    Id = Guid.NewGuid(),
                    Direction = DirectionType.FromApplicant,
                    Text = model.Message,
                    Date = DateTime.Now
                };
                conversation.Messages.Add(created);
                return Api.Ok(new CreateMessageResponseModel { MessageId = created.Id });
            });

            app.MapGet("/api/v1/Survey/GetSurveySessionQuestionList", (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = Api.ReadQuery<GetSurveySessionQuestionListRequestModel>(request, "getSurveySessionQuestionListRequestModel");
                var session = store.SurveySessionOf(applicant, model.SurveySessionId);
                if (session == null)
                    return Api.Error("Anket bulunamadı.");
                var response = new GetSurveySessionQuestionListResponseModel();
                response.SurveySessionQuestionsList.AddRange(session.Questions);
                return Api.Ok(response);
            });

            app.MapPost("/api/v1/Survey/SetSurveySessionQuestionAnswerList", async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = await Api.ReadJson<SetSurveySessionQuestionAnswerListRequestModel>(request);
                var session = store.SurveySessionOf(applicant, model.SurveySessionId);
                if (session == null)
                    return Api.Error("Anket bulunamadı.");
                session.Answers = model.Answers.Where(a => session.Questions.Any(q => q.QuestionId == a.QuestionID)).ToList();
                session.Comment = model.Comment;
                return Api.Ok(new SetSurveySessionQuestionAnswerListResponseModel());
            });
        }

        /// <summary>
        /// "14:05" for today, "12.03.2024" before.
        /// </summary>
        static string DateText(DateTime date)
        {
            return date.Date == DateTime.Today ? date.ToString("HH:mm", turkish) : date.ToString("dd.MM.yyyy", turkish);
        }
    }
}
