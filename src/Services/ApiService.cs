/*
 * Builds Refit clients for the API interface T, each wrapping one shared proxy-aware
 * HttpClientHandler in a Fusillade rate-limited handler of the requested priority. The constructor
 * fixes the proxy handler and base address. GetApi maps a priority to one of three properties, and
 * each of those creates a fresh client when read.
 */
using System;
using System.Net.Http;
using ApplicantApp.Dependency;
using Fusillade;
using Refit;
using Xamarin.Forms;
using ApplicantApp.Services.Interfaces;

namespace ApplicantApp.Services
{
    public class ApiService<T> : IApiService<T>
    {
        /// <summary>
        /// Given the outer message handler, builds an HttpClient with the base address and a Refit
        /// client that uses Newtonsoft JSON, so the handler passed in decides the priority.
        /// </summary>
        private readonly Func<HttpMessageHandler, T> createClient;
        /// <summary>
        /// Shared by all three priorities, so every client created goes through the same proxy
        /// settings.
        /// </summary>
        private readonly HttpClientHandler clientHandler;
        public ApiService(string apiBaseAddress)
        {
            IProxyInfoProvider ProxyInfo = Dependency.ProxyInfo.Current;
            clientHandler = new HttpClientHandler
            {
                Proxy = ProxyInfo.GetProxySettings(),
                UseProxy = true
            };
            createClient = (messageHandler) =>
            {
                return RestService.For<T>(new HttpClient(messageHandler) { BaseAddress = new Uri(apiBaseAddress) }, new RefitSettings(new NewtonsoftJsonContentSerializer()));
            };

        }

        /// <summary>
        /// Both platform branches build the same client, and the Lazy is resolved at once, so each
        /// read yields a new handler and client.
        /// </summary>
        T Background => Device.RuntimePlatform.Equals("Android")
                    ? new Lazy<T>(() => createClient(new RateLimitedHttpMessageHandler(clientHandler, Priority.Background))).Value
                    : new Lazy<T>(() => createClient(new RateLimitedHttpMessageHandler(clientHandler, Priority.Background))).Value;

        T UserInitiated => Device.RuntimePlatform.Equals("Android")
                    ? new Lazy<T>(() => createClient(new RateLimitedHttpMessageHandler(clientHandler, Priority.UserInitiated))).Value
                    : new Lazy<T>(() => createClient(new RateLimitedHttpMessageHandler(clientHandler, Priority.UserInitiated))).Value;

        T Speculative => Device.RuntimePlatform.Equals("Android")
                    ? new Lazy<T>(() => createClient(new RateLimitedHttpMessageHandler(clientHandler, Priority.Speculative))).Value
                    : new Lazy<T>(() => createClient(new RateLimitedHttpMessageHandler(clientHandler, Priority.Speculative))).Value;


        public T GetApi(Priority priority)
        {
            switch (priority)
            {
                case Priority.Background:
                    {
                        return Background;
                    }
                case Priority.UserInitiated:
                    {
                        return UserInitiated;
                    }
                case Priority.Speculative:
                    {
                        return Speculative;
                    }
                // Any other priority value falls back to the UserInitiated client.
                default:
                    {
                        return UserInitiated;
                    }
            }
        }
    }
}
