// Stand-in for the applicant API server: the settings routes (notification status, password change, account closure).
using System;
using System.Linq;
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.Services.ApiModels.Profile.Settings;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ApplicantApi.Routes
{
    public static class Settings
    {
        /// <summary>
        /// Minutes that must pass after a password change before the next one (PasswordMinTime).
        /// </summary>
        const int PasswordMinMinutes = 5;

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/api/v1/Applicant/GetApplicantNotificationStatus", (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var setting = store.NotificationSettingOf(applicant);
                return Api.Ok(new GetApplicantNotificationStatusResponseModel
                {
                    SendMobileNotification = setting.SendMobileNotification,
                    SendEmailNotification = setting.SendEmailNotification
                });
            });

            app.MapPost("/api/v1/Applicant/ChangeApplicantMobileNotificationStatus", async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                store.NotificationSettingOf(applicant).SendMobileNotification =
                    (await Api.ReadJson<ChangeApplicantMobileNotificationStatusRequestModel>(request)).SendNotification;
                return Api.Ok(new ChangeApplicantMobileNotificationStatusResponseModel());
            });

            app.MapPost("/api/v1/Applicant/ChangeApplicantEmailNotificationStatus", async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                store.NotificationSettingOf(applicant).SendEmailNotification =
                    (await Api.ReadJson<ChangeApplicantEmailNotificationStatusRequestModel>(request)).SendEmail;
                return Api.Ok(new ChangeApplicantEmailNotificationStatusResponseModel());
            });

            // PasswordChangeResult: 1 changed, 2 the old password is wrong, 3 the same as the
            // current password, 4 changed less than PasswordMinMinutes ago.
            app.MapPost("/api/v1/Applicant/ChangeApplicantPassword", async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = await Api.ReadJson<ChangeApplicantPasswordRequestModel>(request);
                if (string.IsNullOrEmpty(model.NewPassword) || model.NewPassword != model.ConfirmNewPassword)
                    return Api.Error("Şifreler uyuşmuyor.");

                var result = new ChangeApplicantPasswordResponseModel { PasswordMinTime = PasswordMinMinutes };
                if (model.OldPassword != applicant.Password)
                    result.PasswordChangeResult = (int)PasswordChangeResult.OldPasswordIsWrong;
                else if (model.NewPassword == applicant.Password)
                    result.PasswordChangeResult = (int)PasswordChangeResult.HaveSamePasswordBefore;
                else if (applicant.PasswordChangeDate > DateTime.Now.AddMinutes(-PasswordMinMinutes))
                    result.PasswordChangeResult = (int)PasswordChangeResult.NotInMinTime;
                else
                {
                    applicant.Password = model.NewPassword;
                    applicant.PasswordExpireDate = null;
                    applicant.PasswordChangeDate = DateTime.Now;
                    result.PasswordChangeResult = (int)PasswordChangeResult.Success;
                }
                return Api.Ok(result);
            });

            // AccountClosureResult: 1 closed (the applicant and its tokens are removed), 2 the
            // password is wrong.
            app.MapPost("/api/v1/Applicant/CloseApplicantAccount", async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = await Api.ReadJson<CloseApplicantAccountRequestModel>(request);
                var result = new CloseApplicantAccountResponseModel();
                if (model.Password != applicant.Password)
                    result.AccountClosureResult = (int)AccountClosureResult.PasswordIsWrong;
                else
                {
                    store.Applicants.Remove(applicant);
                    store.NotificationSettings.Remove(applicant.Id);
                    foreach (var token in store.Tokens.Where(t => t.Value == applicant.Id).Select(t => t.Key).ToList())
                        store.Tokens.Remove(token);
                    result.AccountClosureResult = (int)AccountClosureResult.Success;
                }
                return Api.Ok(result);
            });
        }
    }
}
