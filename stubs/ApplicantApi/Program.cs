// Stand-in for the applicant API server, run standalone:
//   dotnet run --project stubs/ApplicantApi -- --urls http://127.0.0.1:5080
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;

namespace ApplicantApi
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            int i = Array.IndexOf(args, "--urls");
            string url = i >= 0 && i + 1 < args.Length ? args[i + 1] : "http://127.0.0.1:5080";

            var app = await ApplicantApiServer.StartAsync(url);
            Console.WriteLine("Applicant API: " + string.Join(", ", app.Urls));
            await app.WaitForShutdownAsync();
        }
    }
}
