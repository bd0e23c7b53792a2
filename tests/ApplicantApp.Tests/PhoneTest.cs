using System;
using System.IO;
using System.Linq;
using ApplicantApi;
using ApplicantApp;
using ApplicantApp.Helpers;
using ApplicantApp.Models;
using Host;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ApplicantApp.Tests
{
    /// <summary>
    /// Each test: its own replacement server on a free loopback port, its own SQLite file, and the
    /// app started on the phone as the start program starts it.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        protected readonly WebApplication Server;
        protected readonly Store Store;
        readonly string databasePath = Path.Combine(Path.GetTempPath(), "applicant-test-" + Guid.NewGuid() + ".db3");

        protected PhoneTest()
        {
            Server = ApplicantApiServer.StartAsync().Result;
            Store = ApplicantApiServer.StoreOf(Server);
            Environment.SetEnvironmentVariable("APIURL", Server.Urls.First());
            Phone.Out = null;
            lock (Phone.Printed) Phone.Printed.Clear();
            App.accessToken = null;
            App.database = new DatabaseHelper(databasePath);
        }

        /// <summary>
        /// Saves a server-issued token of the sample applicant that expires the given time from
        /// now, as a sign-in with remember me does.
        /// </summary>
        protected void SaveToken(TimeSpan expiresIn)
        {
            string token = Guid.NewGuid().ToString("N");
            Store.Tokens[token] = Store.ApplicantByEmail("aday@example.com").Id;
            App.Database.SaveCacheItemAsync(new CacheItem
            {
                Key = "AccessToken",
                Value = JsonConvert.SerializeObject(new TokenModel { AccessToken = token, ExpireDate = DateTime.Now.Add(expiresIn) })
            }).Wait();
        }

        /// <summary>
        /// Runs the commands one after another; the screen after the last.
        /// </summary>
        protected static string Run(params string[] commands)
        {
            string screen = null;
            foreach (var command in commands)
                screen = Phone.Run(command);
            return screen;
        }

        protected string Cache(string key) => App.Database.GetCacheItemAsync(key).Result?.Value;

        protected string[] Printed()
        {
            lock (Phone.Printed) return Phone.Printed.ToArray();
        }

        public void Dispose()
        {
            Server.StopAsync().Wait();
            App.accessToken = null;
            App.database = null;
            File.Delete(databasePath);
        }
    }
}
