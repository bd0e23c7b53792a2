// Stand-in for the applicant API server: builds and starts one server with its own state, for the
// tests (in process) and for Program (standalone).
using System;
using System.IO;
using System.Threading.Tasks;
using ApplicantApi.Routes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ApplicantApi
{
    public static class ApplicantApiServer
    {
        /// <summary>
        /// Starts a server on url (port 0 picks a free port; the bound address is in app.Urls)
        /// with fresh state from seedPath, by default the seed.json next to this assembly.
        /// </summary>
        public static async Task<WebApplication> StartAsync(string url = "http://127.0.0.1:0", string seedPath = null)
        {
            var store = Store.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));

            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
            {
                ContentRootPath = AppContext.BaseDirectory,
                Args = new[] { "--hostBuilder:reloadConfigOnChange=false" }
            });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            builder.Services.AddSingleton(store);

            var app = builder.Build();
            app.Use(async (context, next) =>
            {
                await store.Gate.WaitAsync();
                try { await next(context); }
                finally { store.Gate.Release(); }
            });
            General.Map(app, store);
            Account.Map(app, store);
            Jobs.Map(app, store);
            Profile.Map(app, store);
            Competence.Map(app, store);
            Settings.Map(app, store);
            Messages.Map(app, store);
            Applications.Map(app, store);
            Evaluation.Map(app, store);
            Apply.Map(app, store);

            await app.StartAsync();
            return app;
        }

        public static Store StoreOf(WebApplication app)
        {
            return app.Services.GetRequiredService<Store>();
        }
    }
}
