/*
 * Sets up the application at launch by fixing the current culture to Turkish and choosing the
 * first page from the cached access token. It also holds process-wide static state, including a
 * lazily created database helper and the token read back from its cache. On start it compares the
 * app's version with a server configuration value and records in the cache whether this build is
 * ahead of it. It then wires push-notification handlers that resync the device token and open the
 * main tabs from a tapped notification. Start and resume both send the user back to the login page
 * once the stored token has passed its expiry.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Dependency;
using ApplicantApp.Helpers;
using ApplicantApp.Models;
using ApplicantApp.Pages;
using ApplicantApp.Pages.Master;
using ApplicantApp.ViewModels;
using ApplicantApp.ViewModels.LoginRegister;
using ApplicantApp.ViewModels.Profile;
using Newtonsoft.Json;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace ApplicantApp
{
	public partial class App : Application
	{
        private AppViewModel _viewModel = new AppViewModel();

        #region settings

        public static DatabaseHelper database;
        public static TokenModel accessToken;

		#endregion

		public App()
        {
            InitializeComponent();           
            // The "tr" culture uses a comma as its decimal separator, which the version parsing in
            // OnStart depends on.
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("tr");
            ApplicantApp.Resources.AppResources.Culture = System.Globalization.CultureInfo.CurrentCulture;
            // Reading AccessToken here triggers a synchronous cache lookup through Database, so
            // the database helper must be usable while the constructor runs.
            if (AccessToken != null)
            {
                // A six-hour margin applies here, so a token expiring in five hours counts as
                // expired and the login page is shown. OnStart and OnResume only react once the
                // expiry time has actually passed.
                if (AccessToken.ExpireDate > DateTime.Now.AddHours(6))
                {
                    //We have a token that is likely still valid because it's not within 6 hours of expiring...
                    Current.MainPage = new NavigationPage(new MasterTabbedPage()) { Title = "", BarTextColor = Color.White, BarBackgroundColor = Statics.WelvetoRed };
                    // Go straight to the main page
                }
                else
                {
                    //This token has expired or is about to expire
                    // so just like it didn't exist, else if the token doesn't exist, navigate to the login page...
                    MainPage = new NavigationPage(new MainPage()) { BarTextColor = Color.White, BarBackgroundColor = Statics.WelvetoRed };
                }
            }
            else
            {
                //This token has expired or is about to expire
                // so just like it didn't exist, else if the token doesn't exist, navigate to the login page...
                MainPage = new NavigationPage(new MainPage()) { BarTextColor = Color.White, BarBackgroundColor = Statics.WelvetoRed };
            }
        }

        /// <summary>
        /// Created on first access and the same instance is returned afterwards; every cache read
        /// and write in this class goes through it.
        /// </summary>
        public static DatabaseHelper Database
        {
            get
            {
                if (database == null)
                {
                    // you can use your own path
                    database = new DatabaseHelper(String.Empty);
                }
                return database;
            }
        }

        /// <summary>
        /// Defaults to "tr-TR"; the constructor sets the culture on its own and does not read this
        /// value.
        /// </summary>
        private static string languageCodeString = "tr-TR";

        public static bool someFlag { get; set; }

        public static bool SomeFlag
        {
            get { return someFlag; }
            set { someFlag = value; }
        }

        public static TokenModel AccessToken
        {
            get
            {
                // While the field is null, the getter blocks on the async cache read for the
                // "AccessToken" key and deserializes the JSON stored there. If nothing is cached,
                // the field stays null and the cache is queried again on the next read. Setting
                // null only clears the field, which is why callers also clear the cache so the
                // token is not reloaded.
                if (accessToken == null)
                {
                    CacheItem tokenCache = Database.GetCacheItemAsync("AccessToken").Result;
                    if (tokenCache != null)
                    {
                        accessToken = JsonConvert.DeserializeObject<TokenModel>(tokenCache.Value);
                    }
                }
                return accessToken;
            }
            set { accessToken = value; }
        }
        /// <summary>
        /// Returns null when there is no entry under the "AppleIDSingIn" key; otherwise it returns
        /// that entry's JSON deserialized.
        /// </summary>
        public static async Task<AppleAccount> AppleIDSingIn()
        {
            AppleAccount appleIDSignIn = null;
            CacheItem appleIDSignInCache = await Database.GetCacheItemAsync("AppleIDSingIn");
            if (appleIDSignInCache != null)
            {
                appleIDSignIn = JsonConvert.DeserializeObject<AppleAccount>(appleIDSignInCache.Value);
            }
            return appleIDSignIn;
        }

        /// <summary>
        /// The name values are held only in static fields for the life of the process; nothing in
        /// this class persists them.
        /// </summary>
        private static string firstname;
        public static string Firstname
        {
            get { return firstname; }
            set { firstname = value; }
        }

        private static string lastname;
        public static string Lastname
        {
            get { return lastname; }
            set { lastname = value; }
        }

        public static string LanguageCodeString
        {
            get { return languageCodeString; }
            set { languageCodeString = value; }
        }

        public static int ScreenHeight { get; set; }
        public static int ScreenWidth { get; set; }

        public static string ApplicantImageBase64 { get; set; }

		protected override async void OnStart()
        {

            GeneralViewModel _viewModel = new GeneralViewModel();
            // Removed first so that, if the installed build is older than the server's and the
            // process is ended, no flag from an earlier run remains.
            await Database.DeleteCacheItemAsync("IsPilotUrl");

            string ANDROIDVERSION = await _viewModel.GetConfigurationVariable("MOBILEVERSION");
            // For example, a configured value of "\"1.5\"" loses its quotes and becomes "1,5",
            // which parses as 1.5 under the Turkish culture set in the constructor.
            double MOBILEVERSION = Convert.ToDouble(ANDROIDVERSION.Replace("\"", "").Replace(".", ","));

            // A server version above the app's own means this build is outdated. Once the alert is
            // dismissed, the token field and cache are cleared and the process is ended.
            if (Statics.MOBILEVERSION < MOBILEVERSION)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert(new Acr.UserDialogs.AlertConfig()
                {
                    Message = "Lütfen güncel sürümü indirin",
                    OnAction = async () =>
                    {
                        App.AccessToken = null;
                        await App.Database.ClearCache();
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                });
            }
            else if (Statics.MOBILEVERSION > MOBILEVERSION)
            {
                // An installed build newer than the configured version is flagged with IsPilotUrl
                // "true"; an equal version stores "false".
                await Database.SaveCacheItemAsync(new CacheItem() { Key = "IsPilotUrl", Value = "true" });
            }
            else
            {
                await Database.SaveCacheItemAsync(new CacheItem() { Key = "IsPilotUrl", Value = "false" });
            }
            //Push Notification Plugin implementation

            Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
            {
                // Runs whenever Firebase issues a new registration token. The server is only told
                // while the session token has more than six hours left, the same rule the
                // constructor uses.
                PushNotificationViewModel _pushVM = new PushNotificationViewModel();
                if (App.AccessToken != null)
                {
                    if (App.AccessToken.ExpireDate > DateTime.Now.AddHours(6))
                    {
                        Task.Run(async () =>
                        {
                            // Stays empty when no device token was cached before, so the server
                            // then receives an empty old token.
                            string oldDeviceToken = string.Empty;
                            CacheItem previousCacheItem = await Database.GetCacheItemAsync("DeviceToken");
                            if (previousCacheItem != null)
                            {
                                PushNotificationDeviceToken pushNotificationDeviceToken = JsonConvert.DeserializeObject<PushNotificationDeviceToken>(previousCacheItem.Value);
                                oldDeviceToken = pushNotificationDeviceToken.DeviceToken;
                            }
                            // The new token is stored as unsynced before the server call, so a
                            // failed call or an empty token leaves a cached record with IsSynced
                            // false.
                            await Database.SaveCacheItemAsync(new CacheItem()
                            {
                                Key = "DeviceToken",
                                Value = JsonConvert.SerializeObject(new PushNotificationDeviceToken()
                                {
                                    IsSynced = false,
                                    DeviceToken = p.Token
                                })
                            });
                            if (!string.IsNullOrEmpty(p.Token))
                            {
                                // Sends the new token, the previous one and the platform name;
                                // only a true result rewrites the cache entry with IsSynced true.
                                bool result = await _pushVM.ModifyApplicantPushToken(p.Token, oldDeviceToken, Device.RuntimePlatform);
                                if (result)
                                {
                                    await Database.SaveCacheItemAsync(new CacheItem()
                                    {
                                        Key = "DeviceToken",
                                        Value = JsonConvert.SerializeObject(new PushNotificationDeviceToken()
                                        {
                                            IsSynced = true,
                                            DeviceToken = p.Token
                                        })
                                    });
                                }
                            }
                        });
                    }
                }
            };

            Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
            {
            };

            Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.OnNotificationOpened += (s, p) =>
            {
                // Opening a notification rebuilds the main page as the tabbed page carrying the
                // payload. This needs a session with over six hours left and a payload containing
                // an "openpage" key; otherwise the current page is kept.
                if (App.AccessToken != null)
                {
                    if (App.AccessToken.ExpireDate > DateTime.Now.AddHours(6))
                    {
                        if (p.Data != null && p.Data.Any() && p.Data.ContainsKey("openpage"))
                        {
                            Application.Current.MainPage = new NavigationPage(new MasterTabbedPage() { PushNotificationData = p.Data }) { Title = "", BarTextColor = Color.White, BarBackgroundColor = Statics.WelvetoRed };
                        }
                    }
                }

                foreach (var data in p.Data)
                {
                }
            };

            Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.OnNotificationAction += (s, p) =>
            {
                if (!string.IsNullOrEmpty(p.Identifier))
                {
                    foreach (var data in p.Data)
                    {
                    }
                }
            };
            // Handle when your app starts
            if (App.AccessToken != null)
            {
                // Unlike the constructor, this check has no margin, so only a token already past
                // its expiry raises the alert. Dismissing it clears the token and cache and
                // returns to the login page.
                if (App.AccessToken.ExpireDate < DateTime.Now)
                {
                    Acr.UserDialogs.UserDialogs.Instance.Alert(new Acr.UserDialogs.AlertConfig()
                    {
                        Message = "Oturum süren doldu, tekrar giriş yapman gerekiyor",
                        OnAction = async () =>
                        {
                            App.AccessToken = null;
                            await App.Database.ClearCache();
                            Application.Current.MainPage = new NavigationPage(new MainPage()) { BarTextColor = Color.White, BarBackgroundColor = Statics.WelvetoRed };
                        }
                    });
                }
            }
        }


		protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

		protected override void OnResume()
        {
            // Handle when your app resumes
            if (App.AccessToken != null)
            {
                // Repeats the OnStart expiry check each time the app comes back to the foreground,
                // so a session that expired while the app was in the background is caught here.
                if (App.AccessToken.ExpireDate < DateTime.Now)
                {
                    Acr.UserDialogs.UserDialogs.Instance.Alert(new Acr.UserDialogs.AlertConfig()
                    {
                        Message = "Oturum süren doldu, tekrar giriş yapman gerekiyor",
                        OnAction = async () =>
                        {
                            App.AccessToken = null;
                            await App.Database.ClearCache();
                            Application.Current.MainPage = new NavigationPage(new MainPage()) { BarTextColor = Color.White, BarBackgroundColor = Statics.WelvetoRed };
                        }
                    });
                }
            }
        }
	}
}
