/*
 * Wraps each call of a Refit-style applicant API in one shared request path. Every public method
 * gets the API object from applicantApi.GetApi with a Fusillade priority and starts the call,
 * usually passing App.LanguageCodeString and a header built from App.AccessToken. It hands the
 * call's task to RemoteRequestAsync, records a CancellationTokenSource under the returned task's
 * id in runningTasks, and awaits the result. RemoteRequestAsync returns a made-up 400 while
 * IsConnected is false. Otherwise it awaits the call under a Polly policy, and for a 401, a 400
 * from a URI without "token", or a thrown exception, it shows an alert whose action ends the
 * session. OnConnectivityChanged keeps IsConnected current and, on disconnect, cancels and drops
 * every recorded source.
 */
using Acr.UserDialogs;
using ApplicantApp.Services.Interfaces;
using FFImageLoading.Svg.Forms;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using ApplicantApp.Services.ApiModels.General;
using Polly;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace ApplicantApp.Services
{
    /// <summary>
    /// Three pieces of state are shared between members. IsConnected is written by the constructor
    /// and the connectivity handler and read by RemoteRequestAsync. runningTasks is filled by the
    /// public wrappers, and entries are removed both in RemoteRequestAsync and when the connection
    /// drops.
    /// </summary>
    public class ApiManager : IApiManager
    {
        /// <summary>
        /// Supplies the API object for each call. Every wrapper calls GetApi with a Fusillade
        /// priority, so the priority is chosen per call, not fixed when the manager is built.
        /// </summary>
        IApiService<IApplicantApi> applicantApi;
        /// <summary>
        /// This is the flag that decides whether RemoteRequestAsync awaits a call or answers with a
        /// local 400. The setter is public, so code outside this class can switch the offline
        /// branch on or off.
        /// </summary>
        public bool IsConnected { get; set; }
        public bool IsReachable { get; set; }


        /// <summary>
        /// Captured once when the instance is built and used only for the offline toast. The alerts
        /// in RemoteRequestAsync read UserDialogs.Instance again each time.
        /// </summary>
        readonly IUserDialogs _userDialogs = UserDialogs.Instance;
        /// <summary>
        /// The connectivity singleton. The constructor reads its current state once and then
        /// depends on ConnectivityChanged for every later update.
        /// </summary>
        readonly IConnectivity _connectivity = CrossConnectivity.Current;
        /// <summary>
        /// Maps a task's Id to the CancellationTokenSource created with it. Keys must be unique
        /// because Dictionary.Add throws ArgumentException on a duplicate key. Entries are removed
        /// either after a request finishes or all at once when the connection is lost.
        /// </summary>
        Dictionary<int, CancellationTokenSource> runningTasks = new Dictionary<int, CancellationTokenSource>();



        /// <summary>
        /// Takes the API client factory and seeds IsConnected from the platform before any request
        /// can run. The offline check in RemoteRequestAsync therefore has a real value from the
        /// first call on.
        /// </summary>
        public ApiManager(
            IApiService<IApplicantApi> _applicantApi
            )
        {
            applicantApi = _applicantApi;

            // The state is read before the handler is attached. A change that lands between these
            // two statements is not reflected until the next ConnectivityChanged event.
            IsConnected = _connectivity.IsConnected;
            // The handler keeps IsConnected in step with the device. Without it, the flag would
            // keep the value read at construction for the life of the instance.
            _connectivity.ConnectivityChanged += OnConnectivityChanged;
        }

        /// <summary>
        /// Runs on every connectivity change. Only a transition to disconnected touches
        /// runningTasks; reconnecting just sets the flag back to true, so new requests pass the
        /// offline check again.
        /// </summary>
        void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Updated before the cleanup below, so a request that starts while the loop runs
            // already sees false and takes the offline branch.
            IsConnected = e.IsConnected;
            if (!e.IsConnected)
            {
                // ToList takes a snapshot of the pairs first. Removing keys from a Dictionary
                // while enumerating it directly would throw InvalidOperationException on the next
                // step of the loop. An empty dictionary simply makes the loop do nothing.
                foreach (var item in runningTasks.ToList())
                {
                    // Each source is cancelled before its entry is dropped. After the loop runs,
                    // runningTasks is empty, and any later Remove in RemoteRequestAsync for those
                    // ids finds nothing and returns false.
                    item.Value.Cancel();
                    runningTasks.Remove(item.Key);
                }
            }
        }

        /// <summary>
        /// Every request goes through this method. TData must be an HttpResponseMessage with a
        /// public parameterless constructor, so a response can be built locally when the network or
        /// the call fails. The task passed in has already been started by the caller. This method
        /// only decides whether to await it, and what to hand back and which dialog to show for the
        /// outcome.
        /// </summary>
        protected async Task<TData> RemoteRequestAsync<TData>(
            Task<TData> task)
            where TData : HttpResponseMessage, new()
        {
            // Built up front because two paths return it instead of a server reply: the offline
            // branch and the catch block. A freshly constructed HttpResponseMessage reports 200
            // OK, so both paths overwrite StatusCode before returning it.
            var result = new TData();

            // Read once per request. If the connection drops after this check, the request
            // continues, and only OnConnectivityChanged's cancellation of the stored sources
            // reacts to the drop.
            if (!IsConnected)
            {
                var message = "There's not a network connection";
                // Offline is reported as a 400 with the message as its body. A caller cannot tell
                // it from a server 400 by StatusCode alone; only the content differs.
                result.StatusCode = HttpStatusCode.BadRequest;
                result.Content = new StringContent(message);
                // Shown for one second. Unlike the other failure paths, there is no alert and no
                // session reset here; the user stays on the current page.
                _userDialogs.Toast(message, TimeSpan.FromSeconds(1));
                return result;
            }


            // Configured for one retry, with a wait of 2 to the power of retryAttempt seconds. The
            // single retry has retryAttempt 1, so Math.Pow(2, 1) gives a 2 second wait. The
            // handled exception types are WebException, Refit.ApiException and
            // TaskCanceledException; the last is what a cancelled HTTP request typically surfaces
            // as.
            result = await Policy
                .Handle<WebException>()
                .Or<Refit.ApiException>()
                .Or<TaskCanceledException>()
                .WaitAndRetryAsync(1, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)))
                .ExecuteAsync(async () =>
                {
                    try
                    {
                        var taskResult = await task;

                        // A 401 is taken to mean the stored token is no longer accepted. The
                        // response is still returned to the caller after the alert is queued, so
                        // callers see the 401 as well.
                        if (taskResult.StatusCode == HttpStatusCode.Unauthorized)
                        {

                            // The alert is not awaited. The reset in OnAction happens only when
                            // the user dismisses the dialog, by which time the caller may already
                            // have handled the 401 response.
                            UserDialogs.Instance.Alert(new AlertConfig
                            {
                                Message = "Oturum süren doldu, tekrar giriş yapman gerekiyor",
                                OnAction = async () =>
                                   {
                                       // The token is cleared first. From then on, every wrapper
                                       // that builds a header from App.AccessToken.AccessToken
                                       // throws NullReferenceException until a new token is
                                       // stored, while the unauthenticated wrappers keep working.
                                       App.AccessToken = null;
                                       await App.Database.ClearCache();
                                       // Replaces the whole navigation stack with a fresh
                                       // NavigationPage around MainPage, using white bar text on
                                       // Constants.Statics.WelvetoRed. Pages that were on the old
                                       // stack are no longer reachable.
                                       Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new MainPage())
                                       {
                                           BarTextColor = Xamarin.Forms.Color.White,
                                           BarBackgroundColor = Constants.Statics.WelvetoRed,
                                       };
                                   }
                            });
                        }
                        else if (taskResult.StatusCode == HttpStatusCode.BadRequest
                           && !taskResult.RequestMessage.RequestUri.ToString().Contains("token")
                           )
                        {

                            // Reached for a 400 whose request URI, as a string, does not contain
                            // "token". The match is case-sensitive and can hit anywhere in the
                            // URI, including the query. Any other 400, from a URI without "token",
                            // gets this alert and the same session reset as a 401.
                            UserDialogs.Instance.Alert(new AlertConfig
                            {
                                Message = "Bir sorun oluştu. Lütfen daha sonra tekrar dene",
                                OnAction = async () =>
                                {
                                    // The reset is the same as in the 401 branch: clear the token,
                                    // clear the cache, then rebuild the main page. Because it
                                    // hangs off the alert's action, its order relative to the
                                    // caller's own handling of the response is not fixed.
                                    App.AccessToken = null;
                                    await App.Database.ClearCache();
                                    Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new MainPage())
                                    {
                                        BarTextColor = Xamarin.Forms.Color.White,
                                        BarBackgroundColor = Constants.Statics.WelvetoRed,
                                    };
                                }
                            });
                        }
                        // Removes the entry keyed by the id of the task passed in.
                        // Dictionary.Remove returns false and changes nothing when the key is
                        // absent, for example after a disconnect has already emptied the map.
                        runningTasks.Remove(task.Id);
                        // Any status code not handled above, including 2xx and other 4xx/5xx
                        // codes, is passed through to the caller unchanged and with no dialog.
                        return taskResult;

                    }
                    catch (Exception exception)
                    {
                        // Catches every exception from awaiting the task, not just the types the
                        // policy names. The alert shows the exception message and its stack trace,
                        // and dismissing it runs the same session reset as the status-code
                        // branches.
                        UserDialogs.Instance.Alert(new AlertConfig
                        {
                            Message = "Error:" + System.Environment.NewLine + exception.Message + " " + System.Environment.NewLine + System.Environment.NewLine +
                              "trace:" + System.Environment.NewLine + exception.StackTrace,
                            OnAction = async () =>
                            {
                                App.AccessToken = null;
                                await App.Database.ClearCache();
                                Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new MainPage())
                                {
                                    BarTextColor = Xamarin.Forms.Color.White,
                                    BarBackgroundColor = Constants.Statics.WelvetoRed,
                                };
                            }
                        });
                        // The response built at the start is reused for the failure. The caller
                        // gets a 400 with a fixed message body whatever the exception was, so the
                        // exception type is visible only in the alert.
                        result.StatusCode = HttpStatusCode.BadRequest;
                        result.Content = new StringContent("İnternet erişimini kontrol edin");
                        return result;
                    }
                });

            // At this point result is either the server's response or the 400 made up in the catch
            // block. The offline case returned earlier.
            return result;
        }

        #region login and register Credential

        /// <summary>
        /// Sends no Authorization header, so it works while App.AccessToken is null, as it is after
        /// a session reset. If this endpoint's URI contains "token", a 400 from it comes back
        /// without the alert and reset that other 400s trigger.
        /// </summary>
        public async Task<HttpResponseMessage> GetToken(ApiModels.LoginRegister.GetTokenRequestModel tokenRequest)
        {
            // The source is kept only so OnConnectivityChanged can cancel it and drop its entry
            // when the device goes offline.
            var cts = new CancellationTokenSource();
            // The Refit call is an argument, so it is started before RemoteRequestAsync runs its
            // offline check. Its language segment comes from App.LanguageCodeString at the moment
            // of the call.
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetToken(App.LanguageCodeString, tokenRequest));
            // Runs only after RemoteRequestAsync has handed back its task. If the offline branch
            // completed synchronously, the recorded task is already finished when it is added.
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Unauthenticated, like the other sign-in calls in this group. A 400 from a URI without
        /// "token" still shows the session-reset alert, even though no session may exist yet.
        /// </summary>
        public async Task<HttpResponseMessage> GetAppleSignInInfo(ApiModels.LoginRegister.GetAppleSignInInfoRequestModel appleSignInInfoRequest)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetAppleSignInInfo(App.LanguageCodeString, appleSignInInfoRequest));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Same shape as the lookup above: language code plus request body, no header. Safe to call
        /// before any token has been stored.
        /// </summary>
        public async Task<HttpResponseMessage> GetAppleSignInInfoSave(ApiModels.LoginRegister.GetAppleSignInInfoSaveRequestModel appleSignInInfoSaveRequest)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetAppleSignInInfoSave(App.LanguageCodeString, appleSignInInfoSaveRequest));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// The registration shares a line with the call, but it still runs only after
        /// RemoteRequestAsync has returned its task, exactly as in GetToken.
        /// </summary>
        public async Task<HttpResponseMessage> AccountMergeWithAppleID(ApiModels.LoginRegister.AccountMergeWithAppleIdInModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).AccountMergeWithAppleID(App.LanguageCodeString, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// No token is needed, so it can run before sign-in. A 401 from it would still trigger the
        /// session-expired alert, because RemoteRequestAsync does not look at which endpoint
        /// answered.
        /// </summary>
        public async Task<HttpResponseMessage> CheckApplicantEmailAndPassword(ApiModels.LoginRegister.CheckApplicantEmailAndPasswordRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CheckApplicantEmailAndPassword(App.LanguageCodeString, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Registration runs unauthenticated. A 400 here goes through the alert-and-reset path
        /// unless the request URI contains "token".
        /// </summary>
        public async Task<HttpResponseMessage> CreateApplicant(ApiModels.LoginRegister.CreateApplicantRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CreateApplicant(App.LanguageCodeString, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Unauthenticated verification step. The response content is returned untouched for 2xx
        /// replies; parsing it is up to the caller.
        /// </summary>
        public async Task<HttpResponseMessage> CheckApplicantEmailVerificationCode(ApiModels.LoginRegister.CheckApplicantEmailVerificationCodeRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CheckApplicantEmailVerificationCode(App.LanguageCodeString, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }
        /// <summary>
        /// Neither the language code nor a token is sent. code and state are forwarded unchanged,
        /// and callLinkedIn defaults to an empty string when omitted.
        /// </summary>
        public async Task<HttpResponseMessage> Linkedin(string code, string state, string callLinkedIn = "")
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).Linkedin(code, state, callLinkedIn)); runningTasks.Add(task.Id, cts);
            return await task;
        }
        #endregion

        #region general - generic - reference

        /// <summary>
        /// Needs a non-null App.AccessToken. For a token "abc" the header is "Bearer abc"; with a
        /// null token the header expression throws before RemoteRequestAsync runs, and the async
        /// method surfaces that exception through its returned task.
        /// </summary>
        public async Task<HttpResponseMessage> GetCities(GetCitiesRequestModel request)
        {
            var cts = new CancellationTokenSource();
            // Language code first, then header, then body. This order is repeated by the
            // authenticated reference lookups that follow.
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetCities(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Sits among the reference lookups but takes its request model from the Application
        /// namespace. Like them, it requires a stored token.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicationCompleteControl(ApiModels.Application.GetApplicationCompleteRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicationCompleteControl(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// The country list request carries a body model. The language code chosen at call time
        /// decides the language segment the server receives.
        /// </summary>
        public async Task<HttpResponseMessage> GetCountries(GetCountriesRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetCountries(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Same pattern as cities. A 401 here clears the session after the user dismisses the
        /// alert.
        /// </summary>
        public async Task<HttpResponseMessage> GetDistricts(GetDistrictsRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetDistricts(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Authenticated lookup with a body model. Its entry in runningTasks lives until
        /// RemoteRequestAsync removes it or a disconnect clears the map.
        /// </summary>
        public async Task<HttpResponseMessage> GetWorkTypes(GetWorkTypesRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetWorkTypes(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetSectors(GetSectorsRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetSectors(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetAccounts(GetAccountsRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetAccounts(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Takes no arguments; only the language code and header are sent. It still throws if
        /// App.AccessToken is null.
        /// </summary>
        public async Task<HttpResponseMessage> GetEducationLevels()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetEducationLevels(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Argument-free like education levels. The whole response is returned, and the status code
        /// is the caller's only success signal.
        /// </summary>
        public async Task<HttpResponseMessage> GetEducationStatus()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetEducationStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Fully qualified model type, though it is the same General namespace imported at the top.
        /// The rest follows the authenticated pattern.
        /// </summary>
        public async Task<HttpResponseMessage> GetSchools(ApiModels.General.GetSchoolsRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetSchools(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetSchoolSection(ApiModels.General.GetSchoolSectionRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetSchoolSection(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Reference list for qualifications. Note that ModifyApplicantQualifications in the
        /// profile section writes the applicant's own selections, not this list.
        /// </summary>
        public async Task<HttpResponseMessage> GetQualifications(GetQualificationsRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetQualifications(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetCertifications(GetCertificationsRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetCertifications(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Language list lookup with a body. The result's language depends on
        /// App.LanguageCodeString, not on the request model.
        /// </summary>
        public async Task<HttpResponseMessage> GetLanguages(GetLanguagesRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetLanguages(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetLanguageCertifications(GetLanguageCertificationsRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetLanguageCertifications(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// No body, authenticated. The priority is UserInitiated, like most calls in this class.
        /// </summary>
        public async Task<HttpResponseMessage> GetJobWorkAreas()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetJobWorkAreas(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Language code only, no token, so the terms can be fetched before sign-in or after a
        /// session reset.
        /// </summary>
        public async Task<HttpResponseMessage> GetTermsOfUse()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetTermsOfUse(App.LanguageCodeString)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Unauthenticated like the terms of use. A connectivity loss while it runs cancels its
        /// stored source and removes its entry.
        /// </summary>
        public async Task<HttpResponseMessage> GetCareerUseAndPrivacyPolicy()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetCareerUseAndPrivacyPolicy(App.LanguageCodeString)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetLanguageJobCompensation()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetLanguageJobCompensation(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Argument-free authenticated lookup. Offline, it returns the made-up 400 without touching
        /// the server result.
        /// </summary>
        public async Task<HttpResponseMessage> GetBloodGroupTypes()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetBloodGroupTypes(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetHandicappedReasons()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetHandicappedReasons(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Sends neither the language code nor a token; the variable name is passed as given,
        /// whatever its value.
        /// </summary>
        public async Task<HttpResponseMessage> GetConfigurationVariable(string variable)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetConfigurationVariable(variable)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        #endregion

        #region profile
        #region experiance
        /// <summary>
        /// Authenticated, no body. This is the read side of the experience create/update/delete
        /// calls that follow.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantWorkExperiences()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantWorkExperiences(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// The create request goes through the same failure handling. A thrown exception yields a
        /// 400 whose body is a fixed message, not the server's reply.
        /// </summary>
        public async Task<HttpResponseMessage> CreateApplicantWorkExperience(ApiModels.Profile.Experience.CreateApplicantWorkExperienceRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CreateApplicantWorkExperience(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> UpdateApplicantWorkExperience(ApiModels.Profile.Experience.UpdateApplicantWorkExperienceRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantWorkExperience(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Detail lookup keyed by whatever the request model holds. The id is not checked here.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantWorkExperienceDetail(ApiModels.Profile.Experience.GetApplicantWorkExperienceDetailRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantWorkExperienceDetail(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Deletion uses a request body rather than only a URL id, so the model must carry the
        /// identifier.
        /// </summary>
        public async Task<HttpResponseMessage> DeleteApplicantWorkExperience(ApiModels.Profile.Experience.DeleteApplicantWorkExperienceRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).DeleteApplicantWorkExperience(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }
        #endregion

        #region education

        /// <summary>
        /// Reads the education list. As with other authenticated calls, a 401 here queues the
        /// session-expired alert and still returns the 401.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantEducationInfos()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantEducationInfos(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicantEducationInfoDetail(ApiModels.Profile.Education.GetApplicantEducationInfoDetailRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantEducationInfoDetail(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Education records are created through the same path as experiences: language, header,
        /// body.
        /// </summary>
        public async Task<HttpResponseMessage> CreateApplicantEducationInfo(ApiModels.Profile.Education.CreateApplicantEducationInfoRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CreateApplicantEducationInfo(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> DeleteApplicantEducationInfo(ApiModels.Profile.Education.DeleteApplicantEducationInfoRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).DeleteApplicantEducationInfo(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> UpdateApplicantEducationInfo(ApiModels.Profile.Education.UpdateApplicantEducationInfoRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantEducationInfo(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }
        #endregion

        #region competence

        /// <summary>
        /// Language competence list. The model namespace is Profile.Competence, shared with the
        /// qualification and certification calls below.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantLanguageInfos()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantLanguageInfos(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicantLanguageInfoDetail(ApiModels.Profile.Competence.GetApplicantLanguageInfoDetailRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantLanguageInfoDetail(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> CreateApplicantLanguageInfo(ApiModels.Profile.Competence.CreateApplicantLanguageInfoRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CreateApplicantLanguageInfo(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> DeleteApplicantLanguageInfo(ApiModels.Profile.Competence.DeleteApplicantLanguageInfoRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).DeleteApplicantLanguageInfo(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Update of a language entry. The result status is the caller's only indication of
        /// success.
        /// </summary>
        public async Task<HttpResponseMessage> UpdateApplicantLanguageInfo(ApiModels.Profile.Competence.UpdateApplicantLanguageInfoRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantLanguageInfo(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }


        public async Task<HttpResponseMessage> GetApplicantQualifications()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantQualifications(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// This and ModifyApplicantQualificationsForApplication take the same request model type
        /// but call different API methods, so the same payload can be sent to either.
        /// </summary>
        public async Task<HttpResponseMessage> ModifyApplicantQualifications(ApiModels.Profile.Competence.ModifyApplicantQualificationsRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).ModifyApplicantQualifications(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Shares its request model with the profile variant above; only the API method differs.
        /// </summary>
        public async Task<HttpResponseMessage> ModifyApplicantQualificationsForApplication(ApiModels.Profile.Competence.ModifyApplicantQualificationsRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).ModifyApplicantQualificationsForApplication(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicantCertifications()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantCertifications(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Writes the applicant's certifications with a single request model instead of separate
        /// add/remove calls.
        /// </summary>
        public async Task<HttpResponseMessage> ModifyApplicantCertifications(ApiModels.Profile.Competence.ModifyApplicantCertificationsRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).ModifyApplicantCertifications(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }
        #endregion

        /// <summary>
        /// Dashboard profile read, authenticated and with no body.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantDashboardProfile()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantDashboardProfile(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicantBasicProfileInfos()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantBasicProfileInfos(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Writes basic profile fields. A 400 here leads to the session-reset alert unless the URI
        /// contains "token".
        /// </summary>
        public async Task<HttpResponseMessage> UpdateApplicantBasicProfileInfo(ApiModels.Profile.GeneralInfo.UpdateApplicantBasicProfileInfoRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantBasicProfileInfo(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicantMilitaryStatus()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantMilitaryStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Military status update with a GeneralInfo model. It follows the same authenticated
        /// pattern.
        /// </summary>
        public async Task<HttpResponseMessage> UpdateApplicantMilitaryStatus(ApiModels.Profile.GeneralInfo.UpdateApplicantMilitaryStatusRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantMilitaryStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Preview read, no body. Approval is sent separately through ApproveApplicantInformation.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantProfilePreview()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantProfilePreview(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicantDeficiencyInfo()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantDeficiencyInfo(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Read-only status call. Nothing here caches the answer, so each call reaches the server
        /// when online.
        /// </summary>
        public async Task<HttpResponseMessage> GetStagesCompletedStatus()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetStagesCompletedStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }
        #endregion

        #region Language and Work Experience Status 

        /// <summary>
        /// Reads the flag the Update counterpart below writes. Both require a token.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantNotHavingWorkExperienceStatus()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantNotHavingWorkExperienceStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicantNotHavingLanguageStatus()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantNotHavingLanguageStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Language-status update. Its body type lives in the Profile namespace directly.
        /// </summary>
        public async Task<HttpResponseMessage> UpdateApplicantNotHavingLanguageStatus(ApiModels.Profile.UpdateApplicantNotHavingLanguageStatusRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantNotHavingLanguageStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> UpdateApplicantNotHavingWorkExperienceStatus(ApiModels.Profile.UpdateApplicantNotHavingWorkExperienceStatusRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantNotHavingWorkExperienceStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }
        /// <summary>
        /// Read side of the CV status pair. Authenticated, no body.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantCVStatus()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantCVStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> UpdateApplicantCVStatus(ApiModels.Profile.UpdateApplicantCVStatusRequestModel request)
        {
            var cts = new CancellationTokenSource();
            // The registration here is on its own line, but the order is the same as everywhere
            // else: the task is created first and recorded second.
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantCVStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request));
            runningTasks.Add(task.Id, cts);
            return await task;
        }
        /// <summary>
        /// Uploads a photo through the request model. The payload is whatever that model serializes
        /// to; nothing is checked here.
        /// </summary>
        public async Task<HttpResponseMessage> UploadApplicantProfilePhoto(ApiModels.Profile.UploadApplicantProfilePhotoRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UploadApplicantProfilePhoto(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Reads current applications. GetPassedAppliedJobs calls a separate API method with the
        /// same arguments.
        /// </summary>
        public async Task<HttpResponseMessage> GetAppliedJobs()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetAppliedJobs(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetPassedAppliedJobs()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetPassedAppliedJobs(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Sends no token, so a new password can be set without an active session. Compare
        /// ChangeApplicantPassword, which needs one.
        /// </summary>
        public async Task<HttpResponseMessage> CreateNewApplicantPassword(ApiModels.Profile.CreateNewApplicantPasswordRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CreateNewApplicantPassword(App.LanguageCodeString, request));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// CV read. Upload and delete follow with GeneralInfo models.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantCV()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantCV(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> UploadApplicantCV(ApiModels.Profile.GeneralInfo.UploadApplicantCVRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UploadApplicantCV(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Deletion takes a body model identifying the CV.
        /// </summary>
        public async Task<HttpResponseMessage> DeleteApplicantCV(ApiModels.Profile.GeneralInfo.DeleteApplicantCVRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).DeleteApplicantCV(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Sends the approval from the preview step. A thrown exception yields the alert with the
        /// stack trace and a made-up 400.
        /// </summary>
        public async Task<HttpResponseMessage> ApproveApplicantInformation(ApiModels.Profile.Preview.ApproveApplicantInformationRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).ApproveApplicantInformation(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicantHandicapped()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantHandicapped(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// One modify call covers the handicapped information, and its read is
        /// GetApplicantHandicapped above.
        /// </summary>
        public async Task<HttpResponseMessage> ModifyApplicantHandicapped(ApiModels.Profile.GeneralInfo.ModifyApplicantHandicappedRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).ModifyApplicantHandicapped(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// No body; the server identifies the photo from the token alone.
        /// </summary>
        public async Task<HttpResponseMessage> DeleteApplicantProfilePhoto()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).DeleteApplicantProfilePhoto(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicantNotificationStatus()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantNotificationStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Mobile and email notification flags are changed through two separate API methods, each
        /// with its own model.
        /// </summary>
        public async Task<HttpResponseMessage> ChangeApplicantMobileNotificationStatus(ApiModels.Profile.ChangeApplicantMobileNotificationStatusRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).ChangeApplicantMobileNotificationStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> ChangeApplicantEmailNotificationStatus(ApiModels.Profile.ChangeApplicantEmailNotificationStatusRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).ChangeApplicantEmailNotificationStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request));
            runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Authenticated check with no body. The outcome is read from the returned response by the
        /// caller.
        /// </summary>
        public async Task<HttpResponseMessage> CheckIfApplicantHiredToJob()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CheckIfApplicantHiredToJob(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Validity check. Note that a 401 here also triggers the session-expired alert and reset,
        /// not just a negative answer.
        /// </summary>
        public async Task<HttpResponseMessage> CheckApplicantIsValid()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CheckApplicantIsValid(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> CheckApplicantIfApprovedInformation()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CheckApplicantIfApprovedInformation(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        #endregion

        #region job
        /// <summary>
        /// Job search with a body model. Its offline result is the same made-up 400 as every other
        /// call.
        /// </summary>
        public async Task<HttpResponseMessage> GetJobsBySearch(ApiModels.Job.GetJobsBySearchRequestModel request)
        {

            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetJobsBySearch(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Prestige job list; the detail variant below takes its own request model.
        /// </summary>
        public async Task<HttpResponseMessage> GetPrestigeJob(ApiModels.Job.GetPrestigeJobRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetPrestigeJob(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetPrestigeJobDetail(ApiModels.Job.GetPrestigeJobDetailRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetPrestigeJobDetail(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Job detail by request model, authenticated.
        /// </summary>
        public async Task<HttpResponseMessage> GetJobDetail(ApiModels.Job.GetJobDetailRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetJobDetail(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetBonusAmount(ApiModels.Job.GetBonusAmountRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetBonusAmount(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }
        /// <summary>
        /// Submits an application. If the request throws, the caller receives a 400 with a fixed
        /// body and the user sees the exception alert.
        /// </summary>
        public async Task<HttpResponseMessage> ApplyJob(ApiModels.Application.ApplyJobRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).ApplyJob(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Withdrawal takes its model from the Application namespace, like ApplyJob.
        /// </summary>
        public async Task<HttpResponseMessage> WithdrawApplication(ApiModels.Application.WithdrawApplicationRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).WithdrawApplication(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }
        #endregion

        #region timeline

        /// <summary>
        /// Timeline stage read with a body. The stage calls in this region differ only in API
        /// method and model type.
        /// </summary>
        public async Task<HttpResponseMessage> GetHorizontalStartStage(ApiModels.Timeline.GetHorizontalStartStageRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetHorizontalStartStage(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetHorizontalApplicationStage(ApiModels.Timeline.GetHorizontalApplicationStageRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetHorizontalApplicationStage(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetHorizontalToolProcessStage(ApiModels.Timeline.GetHorizontalToolProcessStageRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetHorizontalToolProcessStage(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Advances the timeline. Because failures come back as responses, the caller must check
        /// the status before assuming the step moved.
        /// </summary>
        public async Task<HttpResponseMessage> SetApplicationTimelineToNextStep(ApiModels.Timeline.SetApplicationTimelineToNextStepRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).SetApplicationTimelineToNextStep(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetHorizontalInterviewStage(ApiModels.Timeline.GetHorizontalInterviewStageRequestModel request)
        {
            var cts = new CancellationTokenSource();
            // Uses Fusillade.Priority.Background instead of UserInitiated, so Fusillade may
            // schedule it behind user-initiated requests.
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.Background).GetHorizontalInterviewStage(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken,request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetHorizontalOfferStage(ApiModels.Timeline.GetHorizontalOfferStageRequestModel request)
        {
            var cts = new CancellationTokenSource();
            // Back to UserInitiated priority for the offer stage.
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetHorizontalOfferStage(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken,request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetHorizontalEvaluationStage(ApiModels.Timeline.GetHorizontalEvaluationStageRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetHorizontalEvaluationStage(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Reads personal information, authenticated, no body. The update below sends an Evaluation
        /// model.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantPersonalInformation()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantPersonalInformation(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> UpdateApplicantPersonalInformation(ApiModels.Timeline.Evaluation.UpdateApplicantPersonalInformationRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantPersonalInformation(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Emergency contact read; the matching update uses its own model type.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantEmergencyContact()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantEmergencyContact(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> UpdateApplicantEmergencyContact(ApiModels.Timeline.Evaluation.UpdateApplicantEmergencyContactRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantEmergencyContact(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Company contacts list taken with a body model. Create, detail, update and delete follow
        /// the same header and language pattern.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantCompanyContacts(ApiModels.Timeline.Evaluation.GetApplicantCompanyContactsRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantCompanyContacts(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> CreateApplicantCompanyContact(ApiModels.Timeline.Evaluation.CreateApplicantCompanyContactRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CreateApplicantCompanyContact(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicantCompanyContactDetail(ApiModels.Timeline.Evaluation.GetApplicantCompanyContactDetailRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantCompanyContactDetail(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> UpdateApplicantCompanyContact(ApiModels.Timeline.Evaluation.UpdateApplicantCompanyContactRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantCompanyContact(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Deletion by body model. A 401 clears the session only after the user dismisses the
        /// alert.
        /// </summary>
        public async Task<HttpResponseMessage> DeleteApplicantCompanyContact(ApiModels.Timeline.Evaluation.DeleteApplicantCompanyContactRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).DeleteApplicantCompanyContact(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Spouse information read with no body; the update follows.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantSpouse()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantSpouse(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> UpdateApplicantSpouse(ApiModels.Timeline.Evaluation.UpdateApplicantSpouseRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantSpouse(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicantOtherPersonalInformation()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantOtherPersonalInformation(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> UpdateApplicantOtherPersonalInformation(ApiModels.Timeline.Evaluation.UpdateApplicantOtherPersonalInformationRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantOtherPersonalInformation(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Required-document list for evaluation. The preboarding variant further down uses
        /// separate models and API methods.
        /// </summary>
        public async Task<HttpResponseMessage> GetEvaluationRequiredDocumentList(ApiModels.Timeline.Evaluation.GetEvaluationRequiredDocumentListRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetEvaluationRequiredDocumentList(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Creates a document entry. Its upload content, if any, is whatever the request model
        /// carries.
        /// </summary>
        public async Task<HttpResponseMessage> CreateEvaluationRequiredDocument(ApiModels.Timeline.Evaluation.CreateEvaluationRequiredDocumentRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CreateEvaluationRequiredDocument(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> DeleteEvaluationRequiredDocument(ApiModels.Timeline.Evaluation.DeleteEvaluationRequiredDocumentRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).DeleteEvaluationRequiredDocument(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicantReferences(ApiModels.Timeline.GetApplicantReferencesRequestModel request)
        {
            var cts = new CancellationTokenSource();
            // One of the two calls here using Fusillade.Priority.Background; the reference detail,
            // create, update and delete calls use UserInitiated.
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.Background).GetApplicantReferences(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicantReferenceDetail(ApiModels.Timeline.GetApplicantReferenceDetailRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantReferenceDetail(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> CreateApplicantReference(ApiModels.Timeline.CreateApplicantReferenceRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CreateApplicantReference(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> UpdateApplicantReference(ApiModels.Timeline.UpdateApplicantReferenceRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantReference(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> DeleteApplicantReference(ApiModels.Timeline.DeleteApplicantReferenceRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).DeleteApplicantReference(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Preboarding stage read. Same authenticated pattern as the other horizontal stage calls.
        /// </summary>
        public async Task<HttpResponseMessage> GetHorizontalPreboardingStage(ApiModels.Timeline.GetHorizontalPreboardingStageRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetHorizontalPreboardingStage(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Picture lookup by request model. The response body is returned as-is for the caller to
        /// decode.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantTablePicture(ApiModels.Timeline.GetApplicantTablePictureRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantTablePicture(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken,request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetOnBoardingBuddy(ApiModels.Timeline.GetOnBoardingBuddyRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetOnBoardingBuddy(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Business card read; the update below takes its own model.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantBusinessCard(ApiModels.Timeline.GetApplicantBusinessCardRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantBusinessCard(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> UpdateApplicantBusinessCard(ApiModels.Timeline.UpdateApplicantBusinessCardRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateApplicantBusinessCard(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Listed in the timeline region, but its model comes from the Job namespace.
        /// </summary>
        public async Task<HttpResponseMessage> CreateApplicantEmailSubscription(ApiModels.Job.CreateApplicantEmailSubscriptionRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CreateApplicantEmailSubscription(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetApplicationJobOffer(ApiModels.Timeline.GetApplicationJobOfferRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicationJobOffer(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Vertical timeline read with a body model.
        /// </summary>
        public async Task<HttpResponseMessage> GetVerticalTimeline(ApiModels.Timeline.GetVerticalTimelineRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetVerticalTimeline(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetPreboardingRequiredDocumentList(ApiModels.Timeline.GetPreboardingRequiredDocumentListRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetPreboardingRequiredDocumentList(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }
        /// <summary>
        /// Preboarding document create, the counterpart of the evaluation document call.
        /// </summary>
        public async Task<HttpResponseMessage> CreatePreboardingRequiredDocument(ApiModels.Timeline.CreatePreboardingRequiredDocumentRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CreatePreboardingRequiredDocument(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> DeletePreboardingRequiredDocument(ApiModels.Timeline.DeletePreboardingRequiredDocumentRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).DeletePreboardingRequiredDocument(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }


        #endregion

        #region Setting

        /// <summary>
        /// Changing the password needs a token, unlike CreateNewApplicantPassword, which sends
        /// none.
        /// </summary>
        public async Task<HttpResponseMessage> ChangeApplicantPassword(ApiModels.Profile.Settings.ChangeApplicantPasswordRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).ChangeApplicantPassword(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Closing the account goes through the same path; a 401 response still triggers the
        /// session-reset alert.
        /// </summary>
        public async Task<HttpResponseMessage> CloseApplicantAccount(ApiModels.Profile.Settings.CloseApplicantAccountRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CloseApplicantAccount(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// No token is sent, so a new verification code can be requested before sign-in.
        /// </summary>
        public async Task<HttpResponseMessage> CreateNewEmailVerificationCode(ApiModels.Profile.CreateNewEmailVerificationCodeRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CreateNewEmailVerificationCode(App.LanguageCodeString, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Also unauthenticated. It uses a model specific to the password-change flow.
        /// </summary>
        public async Task<HttpResponseMessage> CreateEmailVerificationCodeForPasswordChange(ApiModels.Profile.CreateEmailVerificationCodeForPasswordChangeRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CreateEmailVerificationCodeForPasswordChange(App.LanguageCodeString, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }
        #endregion

        #region Message

        /// <summary>
        /// Reads all messages with no body. GetMessagesOfApplication narrows the result by request
        /// model.
        /// </summary>
        public async Task<HttpResponseMessage> GetAllApplicantMessages()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetAllApplicantMessages(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> GetMessagesOfApplication(ApiModels.Message.GetMessagesOfApplicationRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetMessagesOfApplication(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Marks messages read. Success is known only from the returned status.
        /// </summary>
        public async Task<HttpResponseMessage> SetMessagesReadStatus(ApiModels.Message.SetMessagesReadStatusRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).SetMessagesReadStatus(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> CreateMessage(ApiModels.Message.CreateMessageRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CreateMessage(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// Count lookup with no body. When offline it returns the made-up 400, not a zero count.
        /// </summary>
        public async Task<HttpResponseMessage> GetApplicantUnReadMessagesCount()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetApplicantUnReadMessagesCount(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        #endregion

        #region Survey

        /// <summary>
        /// Reads survey questions. The answer list is sent back through the next method.
        /// </summary>
        public async Task<HttpResponseMessage> GetSurveySessionQuestionList(ApiModels.Survey.GetSurveySessionQuestionListRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetSurveySessionQuestionList(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> SetSurveySessionQuestionAnswerList(ApiModels.Survey.SetSurveySessionQuestionAnswerListRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).SetSurveySessionQuestionAnswerList(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        /// <summary>
        /// The survey session check and update take models from the Application namespace, not
        /// Survey.
        /// </summary>
        public async Task<HttpResponseMessage> CheckSurveySession(ApiModels.Application.CheckSurveySessionRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).CheckSurveySession(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> UpdateSurveySession(ApiModels.Application.UpdateSurveySessionRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).UpdateSurveySession(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }

        public async Task<HttpResponseMessage> SetSurveySessionAnswer(ApiModels.Application.SetSurveySessionAnswerRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).SetSurveySessionAnswer(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }
        #endregion

        #region notification
        /// <summary>
        /// Sends the push token under the Authorization header. It needs a stored session, so it
        /// throws if App.AccessToken is null.
        /// </summary>
        public async Task<HttpResponseMessage> ModifyApplicantPushToken(ApiModels.Profile.ModifyApplicantPushTokenRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).ModifyApplicantPushToken(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request));
            runningTasks.Add(task.Id, cts);
            return await task;
        }
        #endregion

        #region Blog

        /// <summary>
        /// Takes no arguments and sends neither the language code nor a token.
        /// </summary>
        public async Task<HttpResponseMessage> GetPrimaryBlogPicture()
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).GetPrimaryBlogPicture()); runningTasks.Add(task.Id, cts);
            return await task;
        }
        #endregion

        #region Interview

        /// <summary>
        /// Takes an AddOrUpdateInterviewSlot model and calls the API method of the same name as
        /// this wrapper; the endpoint decides between add and update.
        /// </summary>
        public async Task<HttpResponseMessage> InterviewAddSlot(ApiModels.Application.AddOrUpdateInterviewSlotRequestModel request)
        {
            var cts = new CancellationTokenSource();
            var task = RemoteRequestAsync(applicantApi.GetApi(Fusillade.Priority.UserInitiated).InterviewAddSlot(App.LanguageCodeString, "Bearer " + App.AccessToken.AccessToken, request)); runningTasks.Add(task.Id, cts);
            return await task;
        }
        #endregion
    }
}
