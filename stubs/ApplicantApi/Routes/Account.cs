// Stand-in for the applicant API server: sign-in and sign-up (/token, accounts, e-mail
// verification codes, password reset, Apple and LinkedIn links, push tokens). The e-mails the
// server would send are written to its log.
using System;
using System.Linq;
using System.Security.Cryptography;
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.LoginRegister;
using ApplicantApp.Services.ApiModels.Profile;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ApplicantApi.Routes
{
    public static class Account
    {
        /// <summary>
        /// Token lifetime, sent as expires_in in minutes (the app adds it as minutes).
        /// </summary>
        const int TokenMinutes = 1440;
        /// <summary>
        /// How long an e-mail code holds, and how long before a new password-change code is sent.
        /// </summary>
        const int CodeMinutes = 10;

        public static void Map(WebApplication app, Store store)
        {
            app.MapPost("/token", async (HttpRequest request) =>
                Token(store, await Api.ReadForm<GetTokenRequestModel>(request)));

            app.MapPost("/api/v1/Applicant/CheckApplicantEmailAndPassword", async (HttpRequest request) =>
            {
                var model = await Api.ReadJson<CheckApplicantEmailAndPasswordRequestModel>(request);
                if (string.IsNullOrWhiteSpace(model.Email))
                    return Api.Error("E-posta adresi boş olamaz.");
                if (model.Password != model.ConfirmPassword)
                    return Api.Error("Şifreler uyuşmuyor.");

                var applicant = store.ApplicantByEmail(model.Email);
                var result = new CheckApplicantEmailAndPasswordResponseModel
                {
                    ApplicantId = applicant?.Id ?? Guid.Empty,
                    CheckEmailExistingStatus = applicant == null ? CheckEmailExistingStatus.DoesNotExist
                        : applicant.EmailVerified ? CheckEmailExistingStatus.EmailExist
                        : CheckEmailExistingStatus.UserHasNoEmailVerification
                };
                return result.CheckEmailExistingStatus == CheckEmailExistingStatus.EmailExist
                    ? Api.Error(result, "Bu e-posta adresiyle kayıtlı bir hesabın var. Giriş yapabilirsin.")
                    : Api.Ok(result);
            });

            // A new account, or the missing data of an account not yet verified or without
            // identity; a verification code goes to the e-mail either way.
            app.MapPost("/api/v1/Applicant/CreateApplicant", async (HttpRequest request) =>
            {
                var model = await Api.ReadJson<CreateApplicantRequestModel>(request);
                if (string.IsNullOrWhiteSpace(model.Email) || string.IsNullOrEmpty(model.Password))
                    return Api.Error("E-posta adresi ve şifre boş olamaz.");
                if (string.IsNullOrWhiteSpace(model.IdentityNo))
                    return Api.Error("T.C. kimlik numarası boş olamaz.");

                var applicant = store.ApplicantByEmail(model.Email);
                if (applicant != null && applicant.EmailVerified && !string.IsNullOrEmpty(applicant.IdentityNo))
                    return Api.Error("Bu e-posta adresiyle kayıtlı bir hesabın var.");
                if (store.Applicants.Any(a => a != applicant && a.IdentityNo == model.IdentityNo.Trim()))
                    return Api.Error(new CreateApplicantResponseModel { CreateApplicantResult = CreateApplicantResults.IdentityIsExist },
                        "Bu T.C. kimlik numarasıyla kayıtlı bir hesap var.");

                if (applicant == null)
                {
                    applicant = new Applicant { Id = Guid.NewGuid(), Email = model.Email.Trim() };
                    store.Applicants.Add(applicant);
                }
                applicant.Password = model.Password;
                applicant.PasswordExpireDate = null;
                applicant.EmailVerified = false;
                applicant.Name = model.Name;
                applicant.Surname = model.Surname;
                applicant.IdentityNo = model.IdentityNo.Trim();
                applicant.DateOfBirth = model.DateOfBirth;
                applicant.ECOCDF = model.ECOCDF;
                applicant.ConsentDeclaration = model.ConsentDeclaration;
                if (!string.IsNullOrEmpty(model.LinkedInId)) applicant.LinkedInId = model.LinkedInId;
                if (!string.IsNullOrEmpty(model.AppleId)) applicant.AppleId = model.AppleId;
                SendCode(applicant);

                return Api.Ok(new CreateApplicantResponseModel
                {
                    ApplicantId = applicant.Id,
                    CreateApplicantResult = CreateApplicantResults.Success,
                    LinkedInAccessToken = string.IsNullOrEmpty(applicant.LinkedInId) ? null : LinkedinToken(store, applicant.LinkedInId)
                });
            });

            app.MapPost("/api/v1/Applicant/CheckApplicantEmailVerificationCode", async (HttpRequest request) =>
            {
                var model = await Api.ReadJson<CheckApplicantEmailVerificationCodeRequestModel>(request);
                var applicant = store.ApplicantById(model.ApplicantId);
                var result = new CheckApplicantEmailVerificationCodeResponseModel { EmailVerificationCodeResponse = CheckCode(applicant, model.EmailVerificationCode) };
                if (result.EmailVerificationCodeResponse != EmailVerificationCodeResponse.EmailVerificationCodeSucceed)
                    return Api.Error(result, CodeMessage(result.EmailVerificationCodeResponse));
                applicant.EmailVerified = true;
                return Api.Ok(result);
            });

            app.MapPost("/api/v1/Applicant/CreateNewEmailVerificationCode", async (HttpRequest request) =>
            {
                var applicant = store.ApplicantById((await Api.ReadJson<CreateNewEmailVerificationCodeRequestModel>(request)).ApplicantId);
                if (applicant == null)
                    return Api.Error("Aday bulunamadı.");
                SendCode(applicant);
                return Api.Ok(new CreateNewEmailVerificationCodeResponseModel());
            });

            // Result codes as the app reads them: 1 sent, 2 no such applicant, 3 a code was sent
            // less than CodeMinutes ago.
            app.MapPost("/api/v1/Applicant/CreateEmailVerificationCodeForPasswordChange", async (HttpRequest request) =>
            {
                var applicant = store.ApplicantByEmail((await Api.ReadJson<CreateEmailVerificationCodeForPasswordChangeRequestModel>(request)).Email);
                var result = new CreateEmailVerificationCodeForPasswordChangeResponseModel();
                if (applicant == null)
                    result.CreateEmailVerificationCodeForPasswordChangeResult = 2;
                else if (applicant.PasswordChangeCodeDate > DateTime.Now.AddMinutes(-CodeMinutes))
                    result.CreateEmailVerificationCodeForPasswordChangeResult = 3;
                else
                {
                    SendCode(applicant);
                    applicant.PasswordChangeCodeDate = DateTime.Now;
                    result.CreateEmailVerificationCodeForPasswordChangeResult = 1;
                    result.ApplicantId = applicant.Id;
                }
                return Api.Ok(result);
            });

            // PasswordChangeResult: 1 changed, 3 the same as the current password.
            app.MapPost("/api/v1/Applicant/CreateNewApplicantPassword", async (HttpRequest request) =>
            {
                var model = await Api.ReadJson<CreateNewApplicantPasswordRequestModel>(request);
                var applicant = store.ApplicantById(model.ApplicantId);
                var check = CheckCode(applicant, model.EmailVerificationCode);
                if (check != EmailVerificationCodeResponse.EmailVerificationCodeSucceed)
                    return Api.Error(CodeMessage(check));
                if (string.IsNullOrEmpty(model.NewPassword) || model.NewPassword != model.ConfirmNewPassword)
                    return Api.Error("Şifreler uyuşmuyor.");

                var result = new CreateNewApplicantPasswordResponseModel();
                if (model.NewPassword == applicant.Password)
                    result.PasswordChangeResult = (int)PasswordChangeResult.HaveSamePasswordBefore;
                else
                {
                    applicant.Password = model.NewPassword;
                    applicant.PasswordExpireDate = null;
                    applicant.EmailVerified = true;
                    applicant.EmailVerificationCode = null;
                    result.PasswordChangeResult = (int)PasswordChangeResult.Success;
                }
                return Api.Ok(result);
            });

            app.MapPost("/api/v1/Applicant/AccountMergeWithAppleID", async (HttpRequest request) =>
            {
                var model = await Api.ReadForm<AccountMergeWithAppleIdInModel>(request);
                var applicant = store.ApplicantByEmail(model.Username);
                if (applicant == null || applicant.Password != model.Password)
                    return Api.Error(new AccountMergeWithAppleIdOutModel(), "E-posta adresi veya şifre hatalı.");
                if (string.IsNullOrEmpty(model.AppleId) || store.Applicants.Any(a => a != applicant && a.AppleId == model.AppleId))
                    return Api.Error(new AccountMergeWithAppleIdOutModel(), "Bu Apple hesabı başka bir hesaba bağlı.");
                applicant.AppleId = model.AppleId;
                return Api.Ok(new AccountMergeWithAppleIdOutModel());
            });

            // What was saved for the Apple ID, else the linked account's data.
            app.MapPost("/api/v1/Applicant/GetAppleSignInInfo", async (HttpRequest request) =>
            {
                var appleId = (await Api.ReadForm<GetAppleSignInInfoRequestModel>(request)).AppleId;
                var applicant = store.Applicants.FirstOrDefault(a => !string.IsNullOrEmpty(appleId) && a.AppleId == appleId);
                store.AppleSignInInfos.TryGetValue(appleId ?? "", out var info);
                return Api.Ok(new GetAppleSignInInfoResponseModel
                {
                    AppleId = appleId,
                    Name = info?.Name ?? applicant?.Name,
                    Surname = info?.Surname ?? applicant?.Surname,
                    Email = info?.Email ?? applicant?.Email
                });
            });

            app.MapPost("/api/v1/Applicant/GetAppleSignInInfoSave", async (HttpRequest request) =>
            {
                var model = await Api.ReadForm<GetAppleSignInInfoSaveRequestModel>(request);
                if (string.IsNullOrEmpty(model.AppleId))
                    return Api.Error("Apple hesabı bulunamadı.");
                store.AppleSignInInfos[model.AppleId] = new AppleSignInInfo { Name = model.Name, Surname = model.Surname, Email = model.Email };
                return Api.Ok(new BaseResponseModel());
            });

            // There is no LinkedIn here: code is the LinkedIn account id the user types. Its
            // profile comes from the seeded LinkedIn accounts; IsExist when an applicant is linked.
            app.MapGet("/api/v1/Applicant/Linkedin", (HttpRequest request) =>
            {
                string id = request.Query["code"].ToString().Trim();
                if (id.Length == 0)
                    return Api.Ok(new LinkedinUserInfoModel { BaseResponseModelStatus = (int)BaseResponseModelStatus.Error, BaseErrorMessage = "LinkedIn hesabı alınamadı." });

                var profile = store.LinkedinAccounts.FirstOrDefault(l => l.Id == id);
                var applicant = store.Applicants.FirstOrDefault(a => a.LinkedInId == id);
                return Api.Ok(new LinkedinUserInfoModel
                {
                    Id = id,
                    EmailAddress = profile?.EmailAddress ?? applicant?.Email,
                    FirstName = profile?.FirstName ?? applicant?.Name,
                    LastName = profile?.LastName ?? applicant?.Surname,
                    IsExist = applicant != null,
                    LinkedInAccessToken = applicant != null ? LinkedinToken(store, id) : null,
                    BaseResponseModelStatus = (int)BaseResponseModelStatus.Success
                });
            });

            app.MapPost("/api/v1/Applicant/ModifyApplicantPushToken", async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = await Api.ReadJson<ModifyApplicantPushTokenRequestModel>(request);
                applicant.PushTokens.Remove(model.OldPushToken);
                applicant.PushTokenSystems.Remove(model.OldPushToken ?? "");
                if (!string.IsNullOrEmpty(model.NewPushToken) && !applicant.PushTokens.Contains(model.NewPushToken))
                    applicant.PushTokens.Add(model.NewPushToken);
                if (!string.IsNullOrEmpty(model.NewPushToken))
                    applicant.PushTokenSystems[model.NewPushToken] = model.OperationSystem;
                return Api.Ok(new ModifyApplicantPushTokenResponseModel());
            });
        }

        #region Token

        static IResult Token(Store store, GetTokenRequestModel model)
        {
            if (model.GrantType != "password")
                return TokenError("unsupported_grant_type", "Desteklenmeyen giriş türü.");

            Applicant applicant;
            if (!string.IsNullOrEmpty(model.AppleId))
            {
                applicant = store.Applicants.FirstOrDefault(a => a.AppleId == model.AppleId);
                if (applicant == null)
                {
                    var byEmail = string.IsNullOrEmpty(model.UserName) ? null : store.ApplicantByEmail(model.UserName);
                    if (byEmail == null)
                        return TokenError("invalid_grant", "Bu Apple hesabıyla kayıtlı bir hesap bulunamadı.");
                    return string.IsNullOrEmpty(byEmail.AppleId)
                        ? TokenError("appleID_Empty", "Bu e-posta adresiyle kayıtlı bir hesabın var. Apple hesabını bu hesaba bağlamak için şifreni gir.")
                        : TokenError("appleID_missmatch", AppleMismatch);
                }
                if (!string.IsNullOrEmpty(model.UserName) && !string.Equals(applicant.Email, model.UserName.Trim(), StringComparison.OrdinalIgnoreCase))
                    return TokenError("appleID_missmatch", AppleMismatch);
            }
            else if (!string.IsNullOrEmpty(model.LinkedinAccessToken))
            {
                store.LinkedinTokens.TryGetValue(model.LinkedinAccessToken, out var linkedinId);
                applicant = store.Applicants.FirstOrDefault(a => linkedinId != null && a.LinkedInId == linkedinId);
                if (applicant == null)
                    return TokenError("invalid_grant", "Bu LinkedIn hesabıyla kayıtlı bir hesap bulunamadı.");
            }
            else
            {
                applicant = store.ApplicantByEmail(model.UserName);
                if (applicant == null || applicant.Password != model.Password)
                    return TokenError("invalid_grant", "E-posta adresi veya şifre hatalı.");
                if (applicant.PasswordExpireDate < DateTime.Now)
                    return TokenError("password_expired", "Şifrenin süresi doldu. Yeni şifre belirlemelisin.");
            }

            if (!applicant.EmailVerified)
                return TokenError("username_has_no_Email_Verification", "E-posta adresin doğrulanmamış. Kimlik bilgilerini girip e-posta adresini doğrulamalısın.");
            if (string.IsNullOrEmpty(applicant.IdentityNo))
                return TokenError("identity_empty", "Kimlik bilgilerin eksik.");

            string token = NewSecret();
            store.Tokens[token] = applicant.Id;
            return Api.Json(new GetTokenResponseModel { AccessToken = token, ExpireIn = TokenMinutes.ToString() }, StatusCodes.Status200OK);
        }

        const string AppleMismatch = "Apple hesabın ve e-posta adresin aynı hesaba bağlı değil.";

        static IResult TokenError(string error, string description)
        {
            return Api.Json(new { error, error_description = description }, StatusCodes.Status400BadRequest);
        }

        static string LinkedinToken(Store store, string linkedinId)
        {
            string token = NewSecret();
            store.LinkedinTokens[token] = linkedinId;
            return token;
        }

        static string NewSecret()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
        }

        #endregion

        #region E-mail codes

        /// <summary>
        /// A new 6-digit code, "e-mailed" to the applicant (written to the log).
        /// </summary>
        static void SendCode(Applicant applicant)
        {
            applicant.EmailVerificationCode = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
            applicant.EmailVerificationCodeDate = DateTime.Now;
            Console.WriteLine($"[mail] {applicant.Email}: doğrulama kodu {applicant.EmailVerificationCode}");
        }

        static EmailVerificationCodeResponse CheckCode(Applicant applicant, string code)
        {
            if (applicant == null)
                return EmailVerificationCodeResponse.ApplicantHasNotFound;
            if (applicant.EmailVerificationCode == null || applicant.EmailVerificationCode != code?.Trim())
                return EmailVerificationCodeResponse.EmailVerificationCodeDissimilarity;
            if (applicant.EmailVerificationCodeDate < DateTime.Now.AddMinutes(-CodeMinutes))
                return EmailVerificationCodeResponse.EmailVerificationCodeExpired;
            return EmailVerificationCodeResponse.EmailVerificationCodeSucceed;
        }

        static string CodeMessage(EmailVerificationCodeResponse response)
        {
            return response == EmailVerificationCodeResponse.ApplicantHasNotFound ? "Aday bulunamadı."
                : response == EmailVerificationCodeResponse.EmailVerificationCodeExpired ? "Doğrulama kodunun süresi doldu. Yeni kod isteyebilirsin."
                : "Doğrulama kodu hatalı.";
        }

        #endregion
    }
}
