/*
 * Links an existing account to an Apple ID once the user enters the account password and taps
 * continue. The password is copied from the entry as it changes. The continue tap asks the view
 * model to merge the account and, if that succeeds, to fetch a token for the Apple ID and user
 * name. A true success flag makes the tabbed master page the app root; otherwise a result code
 * decides how the identity verification page opens, while the close tap makes a new main page the
 * root.
 */
namespace ApplicantApp.Pages.LoginRegister
{
    using System;
    using Acr.UserDialogs;
    using ApplicantApp.Constants;
    using ApplicantApp.ViewModels.LoginRegister;
    using ApplicantApp.Pages.Master;
    using ApplicantApp.Resources;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountMergeWithAppleID : ContentPage
    {
        /// <summary>
        /// Serves as the binding context and runs both server calls; one instance is created with
        /// the page and kept for its lifetime.
        /// </summary>
        private LoginPageViewModel _viewModel = new LoginPageViewModel();

        /// <summary>
        /// Kept in step with the password entry and passed to the merge call and the verification
        /// page; stays empty until the user types.
        /// </summary>
        protected string Password = string.Empty;

        private string _PageTitle;
        public string PageTitle
        {
            get { return _PageTitle; }
            set
            {
                // The ordinal comparison treats a change of case alone as a new value, while an
                // equal value returns before any notification is raised. The setters below follow
                // the same pattern.
                if (string.Equals(_PageTitle, value, StringComparison.Ordinal))
                    return;

                _PageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set
            {
                if (string.Equals(_Name, value, StringComparison.Ordinal))
                    return;

                _Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        private string _Surname;
        public string Surname
        {
            get { return _Surname; }
            set
            {
                if (string.Equals(_Surname, value, StringComparison.Ordinal))
                    return;

                _Surname = value;
                OnPropertyChanged(nameof(Surname));
            }
        }


        private string _UserName;
        public string UserName
        {
            get { return _UserName; }
            set
            {
                if (string.Equals(_UserName, value, StringComparison.Ordinal))
                    return;

                _UserName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        private string _AppleID;
        public string AppleID
        {
            get { return _AppleID; }
            set
            {
                if (string.Equals(_AppleID, value, StringComparison.Ordinal))
                    return;

                _AppleID = value;
                OnPropertyChanged(nameof(AppleID));
            }
        }

        public AccountMergeWithAppleID(string PageTitle, 
                                       string Name, 
                                       string Surname, 
                                       string UserName,
                                       string AppleID)
        {
            InitializeComponent();

            // Bindings in the XAML that name no source of their own resolve against the view
            // model, not against this page's properties.
            this.BindingContext = _viewModel;
            // Of the constructor arguments, only the title is used here, shown directly in the
            // label.
            this.lbl_title.Text = PageTitle;


            var stackClose_Tapped = new TapGestureRecognizer();
            stackClose_Tapped.Tapped += (sender, e) =>
            {
                // Replacing MainPage discards the current navigation stack, so this page and any
                // pages beneath it are dropped rather than popped.
                Application.Current.MainPage = new NavigationPage(new MainPage())
                {
                    BarTextColor = Color.White,
                    BarBackgroundColor = Statics.WelvetoRed
                };
            };
            this.stack_Close.GestureRecognizers.Add(stackClose_Tapped);


            var stackContinue_Tapped = new TapGestureRecognizer();
            stackContinue_Tapped.Tapped += async (sender, e) =>
            {
                // Run wraps the merge task and returns its boolean; when it is false the handler
                // ends and the page stays open with no message from this code.
                var success = await _viewModel.Run(_viewModel.AccountMergeWithAppleID(AppleID, UserName, Password));
                if (success)
                {
                    // The result is read as a tuple: Item1 is the success flag, Item2 a result
                    // code and Item3 a message shown to the user.
                    var publishResult = await _viewModel.Run(_viewModel.GetTokenWithAppleID(AppleID, UserName));
                    if (publishResult.Item1)
                    {
                        // Subscribers receive "IsPagePopuped" before the root is swapped, while
                        // this page is still the sender on screen.
                        MessagingCenter.Send(this, "IsPagePopuped");
                        Application.Current.MainPage = new NavigationPage(new MasterTabbedPage())
                        {
                            Title = "",
                            BarTextColor = Color.White,
                            BarBackgroundColor = Statics.WelvetoRed
                        };
                    }
                    else
                    {
                        if (publishResult.Item2 == "identity_empty")     // kimlik bilgileriniz eksik
                        {
                            MessagingCenter.Send(this, "IsPagePopuped");
                            await this.Navigation.PushModalAsync(new IdentityVerificationPage()
                            {
                                Name = Name,
                                Surname = Surname,
                                AppleId = AppleID,
                                Email = UserName,
                                Password = Password
                            });
                        }
                        else if (publishResult.Item2 == "username_has_no_Email_Verification") // e-posta onaylanmamış
                        {
                            // The verification page opens only after the user dismisses this alert
                            // with OK, because the push sits inside OnAction.
                            UserDialogs.Instance.Alert(new AlertConfig
                            {
                                Message = publishResult.Item3,
                                Title = AppResources.Warning,
                                OkText = AppResources.Ok,
                                OnAction = async () =>
                                {
                                    MessagingCenter.Send(this, "IsPagePopuped");
                                    await this.Navigation.PushModalAsync(new IdentityVerificationPage()
                                    {
                                        Name = Name,
                                        Surname = Surname,
                                        AppleId = AppleID,
                                        Email = UserName,
                                        Password = Password
                                    });
                                },
                            });
                        }
                        else
                        {
                            // Any other result code opens the same verification page, but without
                            // sending "IsPagePopuped" first.
                            await this.Navigation.PushModalAsync(new IdentityVerificationPage()
                            {
                                Name = Name,
                                Surname = Surname,
                                AppleId = AppleID,
                                Email = UserName,
                                Password = Password
                            });

                        }
                    }
                }
            };
            this.stack_Continue.GestureRecognizers.Add(stackContinue_Tapped);

            // Copies the sender's text on every change, so Password holds the entry's latest text
            // whenever continue is tapped.
            this.entry_Password.TextChanged += (Sender, args) =>
            {
                this.Password = ((Entry)Sender).Text;
            };

        }

        /// <summary>
        /// Adds nothing to the base behaviour; with no await inside, the method runs synchronously.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
