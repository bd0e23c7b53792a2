/*
 * Runs a LinkedIn sign-in or sign-up inside a WebView by loading the OAuth authorization page and
 * catching the redirect back to the app's own API. When the WebView is about to open any URL under
 * the API base, that navigation is cancelled and the same URL is fetched with an HttpClient that
 * goes through the platform proxy. The JSON reply becomes a LinkedinUserInfoModel. Depending on
 * that reply and on the token exchange done by the view model, the page replaces the app's root
 * with the tabbed main page, opens a prefilled identity verification page, or shows an alert. Each
 * of these exits first sends the "IsPagePopuped" message from this page. Callers set
 * LinkedinPageType after construction to choose the title.
 */
using ApplicantApp.Constants;
using ApplicantApp.Dependency;
using ApplicantApp.Pages.Master;
using ApplicantApp.Services.ApiModels.LoginRegister;
using ApplicantApp.ViewModels.LoginRegister;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ApplicantApp.Helpers;

namespace ApplicantApp.Pages.LoginRegister
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginOrRegisterWithLinkedinPage
	{        
        /// <summary>
        /// Serves as the binding context and performs the token exchange; its IsBusy flag decides
        /// whether a caught redirect may request a token.
        /// </summary>
        private LoginOrRegisterWithLinkedinPageViewModel _viewModel = new LoginOrRegisterWithLinkedinPageViewModel();
        /// <summary>
        /// Built once in the constructor and shared by every HttpClient that the Navigating handler
        /// creates; clients are made with disposeHandler false, so the handler outlives each using
        /// block and is reused on later redirects.
        /// </summary>
        HttpClientHandler clientHandler;
        public bool IsNavigated = false;
        /// <summary>
        /// Flipped on the first OnAppearing so that BuildUI runs only once per page instance,
        /// however often the page reappears.
        /// </summary>
        public bool IsLogined = false;
        private LinkedinPageTypes _linkedinPageType;
        private string _url;

        #region BINDABLEPROPERTIES

        public LinkedinPageTypes LinkedinPageType
        {
            get { return _linkedinPageType; }
            set
            {
                // Assigning the value the field already holds, including its initial default,
                // returns early, so no change is raised and the title label is not set.
                if (_linkedinPageType == value)
                    return;
                _linkedinPageType = value;
                OnPropertyChanged("LinkedinPageType");

                // The title follows the type, which callers set after the constructor.
                if (LinkedinPageType == LinkedinPageTypes.Register)
                {
                    // Title text comes from localized resources; any type other than Register or
                    // Login leaves the label unchanged.
                    lbl_PageTitle.Text = ApplicantApp.Resources.AppResources.CreateNewProfileWithLinkedIn;
                }
                else if (LinkedinPageType == LinkedinPageTypes.Login)
                {
                    lbl_PageTitle.Text = ApplicantApp.Resources.AppResources.LoginWithLinkedin;
                }
            }
        }

        public string URL
        {
            get { return _url; }
            set
            {
                // Ordinal comparison means only an exact character difference counts as a change
                // and raises "URL".
                if (string.Equals(_url, value, System.StringComparison.Ordinal))
                    return;
                _url = value;
                OnPropertyChanged("URL");
            }
        }

        #endregion

        public LoginOrRegisterWithLinkedinPage()
		{
            // The handler is forced to use the proxy supplied by the platform provider, so both
            // the redirect fetch and the token path go through it.
            IProxyInfoProvider infoProvider = ProxyInfo.Current;
            clientHandler = new HttpClientHandler
            {
                Proxy = infoProvider.GetProxySettings(),
                UseProxy = true
            };

            // Named elements such as lbl_PageTitle, stack_Close and the WebView exist only after
            // InitializeComponent, so everything below must follow it.
            InitializeComponent();
            this.BindingContext = _viewModel;

            var closeGesture = new TapGestureRecognizer();
            // Tapping close notifies subscribers before the modal is popped; the pop is started
            // but not awaited.
            closeGesture.Tapped += (sender, e) =>
            {                 
                MessagingCenter.Send<LoginOrRegisterWithLinkedinPage>(this, "IsPagePopuped");                
                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(closeGesture);


            webview_LoginRegister.Navigated += async (sender, e) =>
            {
                var source = webview_LoginRegister.Source;
                var resultSource = e.Result;
            };

            webview_LoginRegister.Navigating += async (sender, e) =>
            {   
                // The redirect_uri built below starts with the API base, so LinkedIn's callback
                // lands here; cancelling stops the WebView from showing the raw API response.
                if (e.Url.StartsWith(new Statics().APIURL))
                {
                    e.Cancel = true;
                    using (var client = new HttpClient(clientHandler, false))
                    {                        
                        UserDialogs.Instance.ShowLoading();
                        HttpResponseMessage result;
                        try
                        {
                            // The OAuth callback already carries its code and state as query
                            // parameters, so the flag is appended with "&", e.g.
                            // ".../Linkedin?code=a&state=b" becomes "...&state=b&callLinkedIn=1".
                            result = await client.GetAsync(e.Url + "&callLinkedIn=1");
                        }
                        catch (Exception)
                        {
                            // Any failure of the request hides the loader and ends the handler
                            // silently, leaving the user on the WebView.
                            UserDialogs.Instance.HideLoading();
                            return;
                        }
                        UserDialogs.Instance.HideLoading();

                        // A non-success status falls through with nothing shown, and the page
                        // stays open.
                        if (result.IsSuccessStatusCode)
                        {
                            string contentLoginInfo = await result.Content.ReadAsStringAsync();
                            LinkedinUserInfoModel userInfo = JsonConvert.DeserializeObject<LinkedinUserInfoModel>(contentLoginInfo);

                            // An empty BaseErrorMessage marks a usable reply; any message sends
                            // the user to the generic error alert below.
                            if (string.IsNullOrEmpty(userInfo.BaseErrorMessage))
                            {
                                // IsExist separates accounts that already exist, which go through
                                // the token exchange, from new users, who go straight to identity
                                // verification.
                                if (userInfo.IsExist)
                                {                                    
                                    // While the view model is busy, a second caught redirect does
                                    // nothing, so repeated callbacks cannot start overlapping
                                    // token requests.
                                    if (!_viewModel.IsBusy)
                                    {
                                        (bool, string, string) tokenResult = await _viewModel.Run<(bool, string, string)>(_viewModel.GetToken(userInfo.LinkedInAccessToken),true);
                                        if (tokenResult.Item1)
                                        {
                                            MessagingCenter.Send<LoginOrRegisterWithLinkedinPage>(this, "IsPagePopuped");                                            
                                            // Setting MainPage swaps the whole root, so this modal
                                            // and the stack beneath it are dropped rather than
                                            // popped.
                                            Application.Current.MainPage = new NavigationPage(new MasterTabbedPage())
                                            {
                                                Title = "",
                                                BarTextColor = Color.White,
                                                BarBackgroundColor = Statics.WelvetoRed
                                            }; 
                                        }
                                        else
                                        {
                                            // The "identity_empty" code skips the alert and opens
                                            // verification prefilled from the LinkedIn profile;
                                            // the password is a 15-character string from
                                            // StringHelper.GenerateString followed by "*".
                                            if (tokenResult.Item2 == "identity_empty")                                            
                                            {
                                                MessagingCenter.Send<LoginOrRegisterWithLinkedinPage>(this, "IsPagePopuped");
                                                await Navigation.PushModalAsync(new IdentityVerificationPage
                                                { 
                                                    Name = userInfo.FirstName,
                                                    Surname = userInfo.LastName,
                                                    LinkedinId = userInfo.Id,
                                                    Email = userInfo.EmailAddress,
                                                    Password=StringHelper.GenerateString(15) + "*"
                                                    
                                                },true);
                                            }
                                            else
                                            {
                                                // Any other failure shows the server message; only
                                                // after OK does "username_has_no_Email_Verification"
                                                // open verification, while every other code just
                                                // closes this modal.
                                                UserDialogs.Instance.Alert(new AlertConfig
                                                {
                                                    Message = tokenResult.Item3,
                                                    Title = ApplicantApp.Resources.AppResources.Warning,
                                                    OkText = ApplicantApp.Resources.AppResources.Ok,
                                                    OnAction = async () =>
                                                    {
                                                        if (tokenResult.Item2 == "username_has_no_Email_Verification")
                                                        {
                                                            MessagingCenter.Send<LoginOrRegisterWithLinkedinPage>(this, "IsPagePopuped");
                                                            await Navigation.PushModalAsync(new IdentityVerificationPage
                                                            {
                                                                Name = userInfo.FirstName,
                                                                Surname = userInfo.LastName,
                                                                LinkedinId = userInfo.Id,
                                                                Email = userInfo.EmailAddress,
                                                                Password = StringHelper.GenerateString(15) + "*"

                                                            }, true);

                                                        }
                                                        else
                                                        {
                                                            await Navigation.PopModalAsync();
                                                        }
                                                    }
                                                });
                                            }                           
                                        }
                                        return;
                                    }
                                    
                                }
                                else
                                {
                                    // A LinkedIn user without an account goes to verification with
                                    // the same prefilled fields and generated password as the
                                    // token failure paths.
                                    MessagingCenter.Send<LoginOrRegisterWithLinkedinPage>(this, "IsPagePopuped");                                    
                                    await Navigation.PushModalAsync(new IdentityVerificationPage
                                    {
                                        Name = userInfo.FirstName,
                                        Surname = userInfo.LastName,
                                        LinkedinId = userInfo.Id,
                                        Email = userInfo.EmailAddress,
                                        Password = StringHelper.GenerateString(15) + "*"

                                    }, true);
                                }
                            }
                            else
                            {
                                // A reported server error shows a fixed message and closes this
                                // modal once the user confirms.
                                UserDialogs.Instance.Alert(new AlertConfig
                                {
                                    Message = "Bir sorun oluştu.Lütfen daha sonra tekrar dene.",
                                    Title = ApplicantApp.Resources.AppResources.Error,
                                    OkText = ApplicantApp.Resources.AppResources.Ok,
                                    OnAction = async () =>
                                    {
                                        MessagingCenter.Send<LoginOrRegisterWithLinkedinPage>(this, "IsPagePopuped");
                                        await Navigation.PopModalAsync();
                                    }
                                });
                            }

                        }
                    }
                }
            };


            // The callback address must start with the same API base that the Navigating handler
            // checks, or the redirect would load in the WebView uninterrupted.
            string myRedirectUrl = new Statics().APIURL + "/api/v1/Applicant/Linkedin";
            // A 10-character string from StringHelper.GenerateString is sent as the OAuth state
            // parameter.
            string controlUID = StringHelper.GenerateString(10);
            
            // Requests an authorization code with the lite profile and email scopes, which supply
            // the name, id and email passed to the verification page.
            URL = "https://www.linkedin.com/oauth/v2/authorization?response_type=code&client_id=" + 
                Statics.LINKEDINCLIENTID + "&redirect_uri=" + myRedirectUrl + "&state=" + controlUID + "&scope=r_liteprofile,r_emailaddress";
            
            // Setting the source starts the flow, so every handler above is attached before the
            // first navigation.
            webview_LoginRegister.Source = URL;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();            
            if (!IsLogined)
            {
                IsLogined = true;                
                await BuildUI();
            }

        }

        private async Task BuildUI()
        {
            await Task.Run(() => Device.BeginInvokeOnMainThread(async () =>
            {                
            }));
        }

    }
}
