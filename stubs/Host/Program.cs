// The start program, standing in for a phone with the app installed and its server:
//   dotnet run --project stubs/Host [-- --ios]
// starts the replacement server on a free loopback port, points the app at it (APIURL), starts the
// app, prints the screen, then runs one command a line from standard input, printing the screen
// after each, until the input ends or `quit`.
using System;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApi;

namespace Host
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var server = await ApplicantApiServer.StartAsync("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("APIURL", server.Urls.First());

            // A phone always has its app data folder (~/.local/share), where the app keeps its cache.
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            Phone.Start(args.Contains("--ios"));
            Console.WriteLine(Phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine("> " + line);
                Console.WriteLine(Phone.Run(line));
            }
            await server.StopAsync();
        }
    }
}
