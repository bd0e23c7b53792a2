/*
 * Shows a modal page where an applicant sets a new password, bound to a
 * ForgetPasswordPageViewModel. Close and Cancel dismiss the modal, while Save passes ApplicantId
 * and VerificationCode to the view model's CreateNewApplicantPassword through Run. Both values are
 * read when Save is tapped, so the caller can set them after construction. On success the page
 * shows an alert, clears App.AccessToken and replaces the application's main page.
 */
using System;
using Xamarin.Forms;
using Acr.UserDialogs;
using ApplicantApp.ViewModels.LoginRegister;
using ApplicantApp.Resources;
namespace ApplicantApp.Pages.LoginRegister
{
    public partial class ForgetPasswordPage : ContentPage
    {
        public IUserDialogs PageDialog = UserDialogs.Instance;
        Guid applicantId;
        string verificationCode;
        ForgetPasswordPageViewModel _vievModel = new ForgetPasswordPageViewModel();
        public ForgetPasswordPage()
        {
            InitializeComponent();
            this.BindingContext = _vievModel;

            // One recognizer instance is attached to both the close and cancel stacks, so both pop
            // the modal.
            TapGestureRecognizer closePage = new TapGestureRecognizer();
            closePage.Tapped+= async (sender, e) => 
            {
                await Navigation.PopModalAsync();
               };
            
            stack_Close.GestureRecognizers.Add(closePage);
            stack_Cancel.GestureRecognizers.Add(closePage);

            TapGestureRecognizer changePassClick = new TapGestureRecognizer();
            changePassClick.Tapped += async (sender, e) =>
            {
                // Taps arriving while a request is still running are ignored, which prevents
                // duplicate password submissions.
                if (!_vievModel.IsBusy)
                {
                    var isSuccess = await _vievModel.Run(_vievModel.CreateNewApplicantPassword(ApplicantId,VerificationCode));
                    if(isSuccess)
                    {
                        ShowMessage(AppResources.SuccessfulyPasswordChanged);
                          
                        // Replacing MainPage instead of popping the modal discards the whole
                        // navigation stack, so the user starts again at MainPage with no back
                        // path.
                        App.AccessToken = null;
                        Application.Current.MainPage = new NavigationPage(new MainPage())
                        {
                            BarTextColor = Color.White,
                            BarBackgroundColor = Constants.Statics.WelvetoRed
                        };
                    }
                    
                }
            };

            stack_Save.GestureRecognizers.Add(changePassClick);
        }


        public Guid ApplicantId
        {
            get
            {
                return applicantId;
            }

            set
            {
                // Assigning an equal Guid returns early and raises no change notification.
                if (applicantId == value)
                {
                    return;
                }
                applicantId = value;
                OnPropertyChanged(nameof(this.ApplicantId));
            }
        }

        public string VerificationCode
        {
            get
            {
                return verificationCode;
            }

            set
            {
                // The comparison is ordinal, so a code that differs only in letter case counts as
                // a change and notifies.
                if (string.Equals(verificationCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                verificationCode = value;
                OnPropertyChanged(nameof(this.VerificationCode));
            }
        }

        /// <summary>
        /// The alert is shown without awaiting it, and it is also used for the success text.
        /// </summary>
        public void ShowMessage(string errorMessage)
        {
            PageDialog.Alert(new AlertConfig
            {
                Message = errorMessage,
                Title = AppResources.Information,
                OkText = AppResources.Ok
            });
        }
    }
}
