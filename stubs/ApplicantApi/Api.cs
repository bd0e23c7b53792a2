// Stand-in for the applicant API server: the helpers its routes share (reading requests the way
// the app's Refit client writes them, answering in the app's response contract).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ApplicantApp.Services.ApiModels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace ApplicantApi
{
    public static class Api
    {
        #region Answers

        /// <summary>
        /// HTTP 200 with the model as JSON. A response model whose status is unset gets Success
        /// (with an empty error message and ModelStateErrors null, as the app expects).
        /// </summary>
        public static IResult Ok(object model)
        {
            if (model is BaseResponseModel response && response.BaseResponseModelStatus == 0)
                response.BaseResponseModelStatus = response.BaseOutModelStatus = BaseResponseModelStatus.Success;
            return Json(model, StatusCodes.Status200OK);
        }

        /// <summary>
        /// A business error: HTTP 200 with status Error and the message (an HTTP 400 would sign the
        /// user out).
        /// </summary>
        public static IResult Error(string message)
        {
            return Error(new BaseResponseModel(), message);
        }

        public static IResult Error(BaseResponseModel model, string message)
        {
            model.BaseResponseModelStatus = model.BaseOutModelStatus = BaseResponseModelStatus.Error;
            model.BaseErrorMessage = message;
            return Json(model, StatusCodes.Status200OK);
        }

        public static IResult Json(object model, int statusCode)
        {
            return Results.Content(JsonConvert.SerializeObject(model), "application/json; charset=utf-8", null, statusCode);
        }

        #endregion

        #region Requests

        public static async Task<T> ReadJson<T>(HttpRequest request) where T : new()
        {
            using (var reader = new StreamReader(request.Body))
                return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync()) ?? new T();
        }

        /// <summary>
        /// A form-encoded body, its keys the models' [JsonProperty] names or property names.
        /// </summary>
        public static async Task<T> ReadForm<T>(HttpRequest request) where T : new()
        {
            if (!request.HasFormContentType)
                return new T();
            var form = await request.ReadFormAsync();
            return Bind<T>(key => form.TryGetValue(key, out var v) ? v.ToArray() : null, null);
        }

        /// <summary>
        /// A GET model sent as query keys "prefix.Property" (Refit's [Query(".", prefix)]).
        /// </summary>
        public static T ReadQuery<T>(HttpRequest request, string prefix) where T : new()
        {
            return Bind<T>(key => request.Query.TryGetValue(key, out var v) ? v.ToArray() : null, prefix);
        }

        /// <summary>
        /// The applicant whose token the Authorization header carries, or null.
        /// </summary>
        public static Applicant CurrentApplicant(HttpRequest request, Store store)
        {
            string header = request.Headers.Authorization;
            if (header == null || !header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                return null;
            return store.Tokens.TryGetValue(header.Substring(7).Trim(), out var id) ? store.ApplicantById(id) : null;
        }

        static T Bind<T>(Func<string, string[]> valuesOf, string prefix) where T : new()
        {
            var model = new T();
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite))
            {
                var names = new[] { property.GetCustomAttribute<JsonPropertyAttribute>()?.PropertyName, property.Name };
                var values = names.Where(n => n != null)
                    .Select(n => valuesOf(prefix == null ? n : prefix + "." + n))
                    .FirstOrDefault(v => v != null && v.Length > 0);
                if (values != null)
                    property.SetValue(model, Convert(values, property.PropertyType));
            }
            return model;
        }

        static object Convert(string[] values, Type type)
        {
            if (type != typeof(string) && typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var value in values.SelectMany(v => v.Split(',', StringSplitOptions.RemoveEmptyEntries)))
                    list.Add(Convert(new[] { value.Trim() }, type.GetGenericArguments()[0]));
                return list;
            }

            string text = values[0];
            var underlying = Nullable.GetUnderlyingType(type);
            if (string.IsNullOrEmpty(text))
                return type == typeof(string) || underlying != null ? null : Activator.CreateInstance(type);
            type = underlying ?? type;

            if (type == typeof(string)) return text;
            if (type == typeof(Guid)) return Guid.Parse(text);
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(bool)) return bool.Parse(text);
            if (type == typeof(DateTime))
                return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                    ? date : DateTime.Parse(text, new CultureInfo("tr-TR"));
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Routes

        /// <summary>
        /// A GET for the signed-in applicant; with a prefix, for one of the applicant's
        /// applications (its Id under prefix.ApplicationId).
        /// </summary>
        public static void MapGet(WebApplication app, Store store, string route, string prefix, Func<Applicant, JobApplication, HttpRequest, IResult> answer)
        {
            app.MapGet(route, (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                if (prefix == null)
                    return answer(applicant, null, request);
                Guid.TryParse(request.Query[prefix + ".ApplicationId"], out var id);
                var application = store.ApplicationOf(applicant, id);
                return application == null ? Api.Error("Başvuru bulunamadı.") : answer(applicant, application, request);
            });
        }

        /// <summary>
        /// A POST for the signed-in applicant; with applicationId, for the application whose Id
        /// the model holds.
        /// </summary>
        public static void MapPost<T>(WebApplication app, Store store, string route, Func<T, Guid> applicationId, Func<Applicant, JobApplication, T, IResult> answer) where T : new()
        {
            app.MapPost(route, async (HttpRequest request) =>
            {
                var applicant = Api.CurrentApplicant(request, store);
                if (applicant == null)
                    return Results.Unauthorized();
                var model = await Api.ReadJson<T>(request);
                if (applicationId == null)
                    return answer(applicant, null, model);
                var application = store.ApplicationOf(applicant, applicationId(model));
                return application == null ? Api.Error("Başvuru bulunamadı.") : answer(applicant, application, model);
            });
        }

        #endregion
    }
}
