// Stand-in for the applicant API server: the General and Blog routes (configuration variables,
// legal texts, the primary blog post).
using System.Collections.Generic;
using ApplicantApp.Services.ApiModels.Blog;
using ApplicantApp.Services.ApiModels.LoginRegister;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;

namespace ApplicantApi.Routes
{
    public static class General
    {
        public static void Map(WebApplication app, Store store)
        {
            // The value as a JSON string, e.g. "\"1.0\"".
            app.MapGet("/api/v1/General/GetConfigurationVariable", (HttpRequest request) =>
                store.ConfigurationVariables.TryGetValue(request.Query["variable"].ToString(), out var value)
                    ? Results.Content(JsonConvert.SerializeObject(value), "application/json; charset=utf-8")
                    : Results.NotFound());

            app.MapGet("/api/v1/General/GetTermsOfUse", () =>
                Api.Ok(new GetTermsOfUseResponseModel { TermOfUseList = new List<string>(store.TermsOfUse) }));

            app.MapGet("/api/v1/General/GetCareerUseAndPrivacyPolicy", () =>
                Api.Ok(new GetCareerUseAndPrivacyPolicyResponseModel { PrivacyPolicyList = new List<string>(store.PrivacyPolicy) }));

            app.MapGet("/api/v1/Blog/GetPrimaryBlogPicture", () =>
            {
                var post = store.PrimaryBlogPost ?? new BlogPost();
                return Api.Ok(new BlogResponseModel { Picture = post.Picture, Title = post.Title, Text = post.Text, Url = post.Url });
            });
        }
    }
}
