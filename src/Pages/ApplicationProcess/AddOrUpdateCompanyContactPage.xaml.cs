/*
 * A modal form that creates, edits or deletes one company contact of an application, with its
 * entries bound to a view model made together with the page. The caller sets IsCreatePage,
 * ApplicationId and, for edits, CompanyContactId before the page appears. OnAppearing then runs
 * BuildUI, which uses those values to pick the visible buttons and to load an existing contact.
 * Add and Update first check the three fields with RequireControl. Every successful save or delete
 * sends "IsPagePopuped" and "RefreshApplicantCompanyContactList" through MessagingCenter and then
 * pops the modal.
 */
using System;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using ApplicantApp.ViewModels.ApplicationProcess;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddOrUpdateCompanyContactPage : ContentPage
    {
        /// <summary>
        /// Defaults to false, so the page opens in edit mode, loading an existing contact, unless
        /// the caller sets this to true before the page appears.
        /// </summary>
        private bool isCreatePage;
        public bool IsCreatePage
        {
            get { return isCreatePage; }
            set
            {
                // Returning on an equal value keeps OnPropertyChanged from firing when nothing
                // changed.
                if (isCreatePage == value)
                    return;
                isCreatePage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Passed to every view-model request. It stays Guid.Empty if the caller never sets it.
        /// </summary>
        private Guid applicationId;
        public Guid ApplicationId
        {
            get { return applicationId; }
            set
            {
                if (applicationId == value)
                    return;
                applicationId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Used only by the detail load, update and delete paths; the create path ignores it.
        /// </summary>
        private Guid companyContactId;
        public Guid CompanyContactId
        {
            get { return companyContactId; }
            set
            {
                if (companyContactId == value)
                    return;
                companyContactId = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// One view model per page instance, which also serves as the BindingContext. Its IsBusy
        /// and IsLoaded flags gate repeated taps and the first-time build.
        /// </summary>
        private AddOrUpdateCompanyContactPageViewModel _viewModel = new AddOrUpdateCompanyContactPageViewModel();

        public AddOrUpdateCompanyContactPage()
        {
            InitializeComponent();

            BindingContext = _viewModel;

            // Close and Cancel only notify listeners and pop the modal, so nothing is saved. The
            // pop is not awaited here.
            var stack_Close_Tap = new TapGestureRecognizer();
            stack_Close_Tap.Tapped += (sender, e) =>
            {
                MessagingCenter.Send<AddOrUpdateCompanyContactPage>(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(stack_Close_Tap);

            var stack_Cancel_Tap = new TapGestureRecognizer();
            stack_Cancel_Tap.Tapped += (sender, e) =>
            {
                MessagingCenter.Send<AddOrUpdateCompanyContactPage>(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_Cancel.GestureRecognizers.Add(stack_Cancel_Tap);

            var stack_Add_Tap = new TapGestureRecognizer();
            stack_Add_Tap.Tapped += async (sender, e) =>
            {
                // RequireControl runs before the busy check, so the error labels refresh even
                // during a request. The IsBusy test stops a second tap from starting a second
                // create while one is running.
                if (RequireControl() && !_viewModel.IsBusy)
                {
                    // Run yields a bool. Only true closes the page, so on false the form stays
                    // open with what the user typed.
                    if(await _viewModel.Run(_viewModel.CreateApplicantCompanyContact(ApplicationId)))
                    {
                        MessagingCenter.Send<AddOrUpdateCompanyContactPage>(this, "IsPagePopuped");
                        MessagingCenter.Send<AddOrUpdateCompanyContactPage>(this, "RefreshApplicantCompanyContactList");
                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Add.GestureRecognizers.Add(stack_Add_Tap);

            var stack_Update_Tap = new TapGestureRecognizer();
            stack_Update_Tap.Tapped += async (sender, e) =>
            {
                if (RequireControl() && !_viewModel.IsBusy)
                {
                    if (await _viewModel.Run(_viewModel.UpdateApplicantCompanyContact(ApplicationId, CompanyContactId)))
                    {
                        MessagingCenter.Send<AddOrUpdateCompanyContactPage>(this, "IsPagePopuped");
                        MessagingCenter.Send<AddOrUpdateCompanyContactPage>(this, "RefreshApplicantCompanyContactList");
                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Update.GestureRecognizers.Add(stack_Update_Tap);

            var stack_Delete_Tap = new TapGestureRecognizer();
            stack_Delete_Tap.Tapped += async(sender, e) =>
            {
                // Unlike Add and Update, delete neither validates the fields nor checks IsBusy
                // before calling the view model.
                if (await _viewModel.Run(_viewModel.DeleteApplicantCompanyContact(ApplicationId, CompanyContactId)))
                {
                    MessagingCenter.Send<AddOrUpdateCompanyContactPage>(this, "IsPagePopuped");
                    MessagingCenter.Send<AddOrUpdateCompanyContactPage>(this, "RefreshApplicantCompanyContactList");
                    await Navigation.PopModalAsync();
                }
            };
            stack_Delete.GestureRecognizers.Add(stack_Delete_Tap);
        }

        /// <summary>
        /// The "IsPagePopuped" message also goes out here, so a button close sends it once from its
        /// handler and once more when the page disappears.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Also sent here so listeners learn of the close however the page leaves.
            MessagingCenter.Send(this, "IsPagePopuped");
        }

        /// <summary>
        /// Declared async void because it overrides a void lifecycle method, so exceptions from
        /// BuildUI are not returned to any caller.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (!_viewModel.IsLoaded)
            {
                await BuildUI();
            }
        }

        /// <summary>
        /// All work is queued with BeginInvokeOnMainThread, and nothing here is awaited. The
        /// returned task therefore completes once the work is queued, before any detail load
        /// finishes.
        /// </summary>
        public async Task BuildUI()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Each keystroke writes StringHelper.UppercaseWords of the bound property back
                // into that same property.
                entry_Firstname.TextChanged += (s, e) =>
                {
                    _viewModel.CompanyContactName = StringHelper.UppercaseWords(_viewModel.CompanyContactName);
                };

                entry_Lastname.TextChanged += (s, e) =>
                {
                    _viewModel.CompanyContactSurname = StringHelper.UppercaseWords(_viewModel.CompanyContactSurname);
                };

                entry_RelationLevel.TextChanged += (s, e) =>
                {
                    _viewModel.CompanyContactRelationLevel = StringHelper.UppercaseWords(_viewModel.CompanyContactRelationLevel);
                };

                // Create mode shows Cancel and Add. Edit mode shows Delete and Update, but only
                // after the contact detail has finished loading.
                if (IsCreatePage)
                {
                    stack_Cancel.IsVisible = true;
                    stack_Add.IsVisible = true;

                    stack_Delete.IsVisible = false;
                    stack_Update.IsVisible = false;
                }
                else
                {
                    await GetAndSetCompanyContactDetail();
                    stack_Delete.IsVisible = true;
                    stack_Update.IsVisible = true;

                    stack_Cancel.IsVisible = false;
                    stack_Add.IsVisible = false;

                }
            });
        }

        public async Task GetAndSetCompanyContactDetail()
        {
            // If a request is already running, the load is skipped and the entries keep their
            // current values.
            if (!_viewModel.IsBusy)
            {
                await _viewModel.RunSafe(_viewModel.GetApplicantCompanyContactDetail(ApplicationId, CompanyContactId));

                // A null applicantCompanyContactItem, such as after a failed RunSafe call, leaves
                // all three fields empty, so a later Update tap flags all three in RequireControl.
                _viewModel.CompanyContactName = (_viewModel.applicantCompanyContactItem != null) ? _viewModel.applicantCompanyContactItem.Name : string.Empty;

                _viewModel.CompanyContactSurname = (_viewModel.applicantCompanyContactItem != null) ? _viewModel.applicantCompanyContactItem.Surname : string.Empty;

                _viewModel.CompanyContactRelationLevel = (_viewModel.applicantCompanyContactItem != null) ? _viewModel.applicantCompanyContactItem.RelationLevel : string.Empty;
            }
        }

        /// <summary>
        /// Each field is checked even after one fails, so every error label and border reflects the
        /// current state at once. A filled field clears its own earlier error. String.IsNullOrEmpty
        /// lets a value of only spaces pass.
        /// </summary>
        public bool RequireControl()
        {
            bool hasError = false;

            if (String.IsNullOrEmpty(_viewModel.CompanyContactName))
            {
                lbl_CompanyContactNameError.IsVisible = true;
                frame_CompanyContactName.BorderColor = Statics.WelvetoRed;
                hasError = true;
            }
            else
            {
                lbl_CompanyContactNameError.IsVisible = false;
                frame_CompanyContactName.BorderColor = Color.Transparent;
            }

            if (String.IsNullOrEmpty(_viewModel.CompanyContactSurname))
            {
                lbl_CompanyContactSurnameError.IsVisible = true;
                frame_CompanyContactSurname.BorderColor = Statics.WelvetoRed;
                hasError = true;
            }
            else
            {
                lbl_CompanyContactSurnameError.IsVisible = false;
                frame_CompanyContactSurname.BorderColor = Color.Transparent;
            }


            if (String.IsNullOrEmpty(_viewModel.CompanyContactRelationLevel))
            {
                lbl_RelationLevelError.IsVisible = true;
                frame_RelationLevel.BorderColor = Statics.WelvetoRed;
                hasError = true;
            }
            else
            {
                lbl_RelationLevelError.IsVisible = false;
                frame_RelationLevel.BorderColor = Color.Transparent;
            }

            // True only when none of the three fields is null or empty.
            return (!hasError);
        }

    }
}
