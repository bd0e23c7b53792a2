/*
 * Registration page that collects identity details and consent approvals, then creates an
 * applicant through the view model and opens email verification. The constructor wires tap
 * handlers for the date picker, the back and close buttons, continue and the terms pages.
 * Approvals from TermsOfUsePage come back as MessagingCenter messages that set view model flags
 * and turn the checkboxes red. Each OnAppearing copies the page's public properties into the view
 * model, but only into fields that are still empty, so the caller must set these properties before
 * the page first appears.
 */
using ApplicantApp.ViewModels;
using ApplicantApp.ViewModels.LoginRegister;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Plugin.FirebasePushNotification;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.LoginRegister
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdentityVerificationPage : ContentPage
    {
        /// <summary>
        /// Filled in by the caller that opens the page. BuildUI later copies them into the view
        /// model, and only the view model's values are sent on to the next page.
        /// </summary>
        public string Password { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string LinkedinId { get; set; }
        public string AppleId { get; set; }

        /// <summary>
        /// Holds all form state for the page and serves as its BindingContext, so values survive
        /// when the page reappears after a modal closes.
        /// </summary>
        IdentityVerificationPageViewModel _viewModel = new IdentityVerificationPageViewModel();
        public IdentityVerificationPage()
        {
            InitializeComponent();


            BindingContext = _viewModel;

            // The date starts at today and cannot move past it. The label shows a date only after
            // OnDateSelected runs.
            entry_DateOfBirth.Date = DateTime.Now;
            entry_DateOfBirth.MaximumDate = DateTime.Now;

            TapGestureRecognizer tapCalendar = new TapGestureRecognizer();
            tapCalendar.Tapped += (sender, e) =>
            {
                // Focusing the picker opens its date dialog, so tapping anywhere on the
                // surrounding frame opens it.
                entry_DateOfBirth.Focus();
            };
            frm_dateofbirth.GestureRecognizers.Add(tapCalendar);

            TapGestureRecognizer backRecognizer = new TapGestureRecognizer();
            backRecognizer.Tapped += (sender, e) =>
            {

                // With no LinkedinId the page pops itself off the modal stack. Otherwise the whole
                // main page is replaced by a new navigation stack rooted at LoginPage, which drops
                // every page above it.
                if (string.IsNullOrEmpty(LinkedinId))
                {
                    Navigation.PopModalAsync();
                }
                else
                {
                    Application.Current.MainPage = new NavigationPage(new LoginPage { Title = ApplicantApp.Resources.AppResources.DoLogin });
                }
            };
            stack_Close.GestureRecognizers.Add(backRecognizer);

            // The back button follows the same rule as the close button above.
            TapGestureRecognizer backRecognizer2 = new TapGestureRecognizer();
            backRecognizer2.Tapped += (sender, e) =>
            {

                if (string.IsNullOrEmpty(LinkedinId))
                {
                    Navigation.PopModalAsync();
                }
                else
                {
                    Application.Current.MainPage = new NavigationPage(new LoginPage { Title = ApplicantApp.Resources.AppResources.DoLogin });
                }
            };
            stack_Back.GestureRecognizers.Add(backRecognizer2);

            TapGestureRecognizer backRecognizer3 = new TapGestureRecognizer();
            backRecognizer3.Tapped += async (sender, e) =>
            {
                // Taps made while IsBusy is set are ignored, so a pending request is not started
                // twice.
                if (_viewModel.IsBusy)
                    return;

                // Run wraps the CreateApplicant task. Only a true result moves on, and any other
                // result leaves the user on this page.
                var result = await _viewModel.Run(_viewModel.CreateApplicant());
                if (result)
                {
                    // ApplicantId and the credentials are taken from the view model, not from the
                    // page properties.
                    await Navigation.PushModalAsync(new EmailVerificationPage
                    {
                        ApplicantId = _viewModel.ApplicantId,
                        Email =  _viewModel.Email,
                        Password = _viewModel.Password,
                    });
                }
            };
            stack_Continue.GestureRecognizers.Add(backRecognizer3);


            TapGestureRecognizer personelDataProtectionRecognizer = new TapGestureRecognizer();
            personelDataProtectionRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushModalAsync(new TermsOfUsePage { TermType = TermTypes.PersonelDataProtect });
            };
            stack_PersonelDataProtection.GestureRecognizers.Add(personelDataProtectionRecognizer);

            // The message names must match the ones TermsOfUsePage sends. An approval only sets
            // the flag to true and shows the red checkbox, and nothing here sets it back.
            MessagingCenter.Subscribe<TermsOfUsePage>(this, "ApprovePersonelDataProtect", (obj) =>
            {
                _viewModel.PersonnelDataProtection = true;
                img_PersonelDataProtection.Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
            });

            TapGestureRecognizer termsOfUseRecognizer = new TapGestureRecognizer();
            termsOfUseRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushModalAsync(new TermsOfUsePage { TermType = TermTypes.TermsOfUse });
            };
            stack_TermsOfUse.GestureRecognizers.Add(termsOfUseRecognizer);

            MessagingCenter.Subscribe<TermsOfUsePage>(this, "ApproveTerms", (obj) =>
            {
                _viewModel.TermsOfUse = true;
                img_TermsOfUse.Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
            });

            TapGestureRecognizer ecocdfRecognizer = new TapGestureRecognizer();
            ecocdfRecognizer.Tapped += (s, e) =>
            {
                Navigation.PushModalAsync(new TermsOfUsePage { TermType = TermTypes.ECOCDF });
            };
            stack_ECOCDF.GestureRecognizers.Add(ecocdfRecognizer);

            // This message is named "ECOCDF" and does not follow the "Approve…" pattern of the
            // other two.
            MessagingCenter.Subscribe<TermsOfUsePage>(this, "ECOCDF", (obj) =>
            {
                _viewModel.ECOCDF = true;
                img_ECOCDF.Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
            });

            TapGestureRecognizer ecocdfMiniGestureRecognizer = new TapGestureRecognizer();
            ecocdfMiniGestureRecognizer.Tapped += (s, e) =>
            {
                // Unlike the two terms above, ECOCDF can also be switched on and off directly by
                // tapping its checkbox image.
                _viewModel.ECOCDF = !_viewModel.ECOCDF;
                img_ECOCDF.Source = _viewModel.ECOCDF ? SvgImageSource.FromFile("ic_checkbox_red.svg") : SvgImageSource.FromFile("ic_checkbox_gray.svg");
            };
            img_ECOCDF.GestureRecognizers.Add(ecocdfMiniGestureRecognizer);

            TapGestureRecognizer consentDeclarationRecognizer = new TapGestureRecognizer();
            consentDeclarationRecognizer.Tapped += (s, e) =>
            {
                // The consent declaration has no terms page, so it is changed only by this tap
                // toggle.
                _viewModel.ConsentDeclaration = !_viewModel.ConsentDeclaration;
                img_ConsentDeclaration.Source = _viewModel.ConsentDeclaration ? SvgImageSource.FromFile("ic_checkbox_red.svg") : SvgImageSource.FromFile("ic_checkbox_gray.svg");
            };
            stack_ConsentDeclaration.GestureRecognizers.Add(consentDeclarationRecognizer);
        }

        void OnDateSelected(object sender, DateChangedEventArgs args)
        {
            // Keeps the label and the view model in step with the picker. For example, 5 March
            // 1990 is shown as "05.03.1990".
            lbl_dateofbirth.Text = entry_DateOfBirth.Date.ToString("dd.MM.yyyy");
            _viewModel.DateOfBirth = entry_DateOfBirth.Date;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await BuildUI();
        }

        async Task BuildUI()
        {
            // The work runs on the main thread, so the view model setters and handler attachment
            // happen on the UI thread; any property-change updates they cause reach bound
            // controls from there.
            await Device.InvokeOnMainThreadAsync(() =>
            {

                // A field is copied only when the view model value is empty. Edits made earlier
                // therefore survive when the page appears again, for example after a
                // TermsOfUsePage modal closes.
                if (string.IsNullOrEmpty(_viewModel.Password))
                {
                    _viewModel.Password = Password;
                }
                if (string.IsNullOrEmpty(_viewModel.Email))
                {
                    _viewModel.Email = Email;
                }
                if (string.IsNullOrEmpty(_viewModel.Name))
                {
                    _viewModel.Name = Name;
                }
                if (string.IsNullOrEmpty(_viewModel.Surname))
                {
                    _viewModel.Surname = Surname;
                }
                if (string.IsNullOrEmpty(_viewModel.LinkedinId))
                {
                    _viewModel.LinkedinId = LinkedinId;
                }
                if (string.IsNullOrEmpty(_viewModel.AppleId))
                {
                    _viewModel.AppleId = AppleId;
                }


                // On each text change, the name and surname are read back from the view model and
                // rewritten through StringHelper.UppercaseWords.
                entry_Name.TextChanged += (object sender, TextChangedEventArgs e) =>
                {
                    _viewModel.Name = Helpers.StringHelper.UppercaseWords(_viewModel.Name);
                };

                entry_Surname.TextChanged += (object sender, TextChangedEventArgs e) =>
                {
                    _viewModel.Surname = Helpers.StringHelper.UppercaseWords(_viewModel.Surname);
                };
            });
        }
    }
}
