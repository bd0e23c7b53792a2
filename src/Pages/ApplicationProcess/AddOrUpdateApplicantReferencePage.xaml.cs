/*
 * Code-behind for a modal page that creates, edits or deletes an applicant reference, working
 * through a view model that holds the form fields and makes the remote calls. The opener sets
 * IsCreatePage, ApplicationId and ReferenceId. On first appearance the page loads country codes,
 * then either preselects the first code or loads the existing reference into the fields, and shows
 * only the matching buttons. Add and Update check the required fields first. Each tap that closes
 * the page sends a message, and each successful add, update or delete also sends a refresh message
 * before the page pops.
 */
using ApplicantApp.Controls;
using ApplicantApp.FormControls;
using ApplicantApp.Helpers;
using ApplicantApp.ViewModels.ApplicationProcess;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess {
    public partial class AddOrUpdateApplicantReferencePage : ContentPage {
        /// <summary>
        /// Created once with the page and used as BindingContext, so the entry bindings and the
        /// code below share the same field values.
        /// </summary>
        private readonly AddOrUpdateApplicantReferencePageViewModel _viewModel = new AddOrUpdateApplicantReferencePageViewModel();

        public AddOrUpdateApplicantReferencePage() {
            InitializeComponent();
            BindingContext = _viewModel;

            #region GestureRecognizers

            // Close and Cancel pop without saving. They still send the closing message so that
            // listeners learn the modal is gone. The pop is not awaited here.
            TapGestureRecognizer stackClose_TapGestureRecognizer = new TapGestureRecognizer();
            stackClose_TapGestureRecognizer.Tapped += (sender, e) => {
                MessagingCenter.Send(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(stackClose_TapGestureRecognizer);

            TapGestureRecognizer stackCancel_TapGestureRecognizer = new TapGestureRecognizer();
            stackCancel_TapGestureRecognizer.Tapped += (sender, e) => {
                MessagingCenter.Send(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_Cancel.GestureRecognizers.Add(stackCancel_TapGestureRecognizer);

            TapGestureRecognizer stackAdd_TapGestureRecognizer = new TapGestureRecognizer();
            // Add and Update run only if validation passes and no call is already in progress. The
            // busy check stops repeated taps from starting a second request. The page sends its
            // messages and closes only when the call returns true. On false it stays open so the
            // user can retry.
            stackAdd_TapGestureRecognizer.Tapped += async (sender, e) => {
                if (RequiredControl()) {
                    if (!_viewModel.IsBusy) {
                        var response = await _viewModel.Run(_viewModel.AddReference(ApplicationId), true);
                        if (response) {
                            MessagingCenter.Send(this, "IsPagePopuped");
                            MessagingCenter.Send(this, "RefreshReferencesMessage");
                            await Navigation.PopModalAsync();
                        }
                    }
                }
            };
            stack_Add.GestureRecognizers.Add(stackAdd_TapGestureRecognizer);

            TapGestureRecognizer stackUpdate_TapGestureRecognizer = new TapGestureRecognizer();
            stackUpdate_TapGestureRecognizer.Tapped += async (sender, e) => {
                if (RequiredControl()) {
                    if (!_viewModel.IsBusy) {
                        var response = await _viewModel.Run(_viewModel.UpdateReference(ApplicationId), true);
                        if (response) {
                            MessagingCenter.Send(this, "IsPagePopuped");
                            MessagingCenter.Send(this, "RefreshReferencesMessage");
                            await Navigation.PopModalAsync();
                        }
                    }
                }
            };
            stack_Update.GestureRecognizers.Add(stackUpdate_TapGestureRecognizer);

            TapGestureRecognizer stackDelete_TapGestureRecognizer = new TapGestureRecognizer();
            // Delete skips RequiredControl, so a reference can be removed even when its loaded
            // fields are blank.
            stackDelete_TapGestureRecognizer.Tapped += async (sender, e) => {
                if (!_viewModel.IsBusy) {
                    var response = await _viewModel.Run(_viewModel.DeleteReference(ApplicationId), true);
                    if (response) {
                        MessagingCenter.Send(this, "IsPagePopuped");
                        MessagingCenter.Send(this, "RefreshReferencesMessage");
                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Delete.GestureRecognizers.Add(stackDelete_TapGestureRecognizer);

            #endregion
            #region CustomPickers

            // PropertyChanged fires for every property of the picker, not only its selection. The
            // null check skips changes that happen while nothing is selected. The item's Guid is
            // then copied into the view model for validation and saving.
            picker_CountryCode.PropertyChanged += async (sender, e) => {
                if ((sender as CustomPicker).GetPickerValue != null) {
                    var pickerItemModel = ((sender as CustomPicker).GetPickerValue as Models.PickerItemModel<Guid>);
                    _viewModel.SelectedCountryCode = pickerItemModel.Value;
                }
            };

            #endregion
        }

        /// <summary>
        /// The IsLoaded check keeps BuildUI from reloading data and adding the uppercase handlers
        /// again each time the page reappears.
        /// </summary>
        protected override async void OnAppearing() {
            base.OnAppearing();

            if (!_viewModel.IsLoaded) {
                await BuildUI();
            }
        }

        #region Helpers

        /// <summary>
        /// The work is queued with BeginInvokeOnMainThread, so the returned Task finishes once the
        /// work is queued, not when loading is done.
        /// </summary>
        private async Task BuildUI() {
            Device.BeginInvokeOnMainThread(async () => {
                // Country codes are awaited before branching because both the create-mode default
                // and the update-mode picker lookup search CountryCodes.
                await _viewModel.RunSafe(_viewModel.GetCountryCodes(), true, string.Empty);
                #region CreatePage

                if (IsCreatePage) {
                    stack_Cancel.IsVisible = true;
                    stack_Add.IsVisible = true;
                    stack_Delete.IsVisible = false;
                    stack_Update.IsVisible = false;
                    // In create mode the first loaded country code becomes the default, shown
                    // through ItemText. If the list is empty, nothing is selected and validation
                    // will flag the picker.
                    var _selectedCountry = _viewModel.CountryCodes.Select(x => (x as Models.PickerItemModel<Guid>)).FirstOrDefault();
                    if (_selectedCountry != null) {
                        _viewModel.SelectedCountryCode = _selectedCountry.Value;
                        picker_CountryCode.ItemText = _selectedCountry.Text;
                    }

                }
                #endregion
                #region UpdatePage

                else {
                    // The reference id is copied into the view model before loading so that later
                    // update and delete calls can use it.
                    _viewModel.ApplicantReferenceId = ReferenceId;

                    await GetAndSetReferenceDetail();

                    stack_Delete.IsVisible = true;
                    stack_Update.IsVisible = true;
                    stack_Cancel.IsVisible = false;
                    stack_Add.IsVisible = false;
                }
                #endregion
                #region Trigger UpperCase

                // Each name or title entry rewrites its own text with StringHelper.UppercaseWords
                // on every change. Setting Text inside TextChanged raises the event again. This
                // repeats until the assigned text equals the current text, because setting an
                // unchanged value raises no event. These handlers are added after the update-mode
                // fields are filled, so loaded values are not rewritten until the user edits them.
                entry_Firstname.TextChanged += (sender, e) => { entry_Firstname.Text = StringHelper.UppercaseWords(entry_Firstname.Text); };
                entry_Lastname.TextChanged += (sender, e) => { entry_Lastname.Text = StringHelper.UppercaseWords(entry_Lastname.Text); };
                entry_WorkingCompanyAndUnit.TextChanged += (sender, e) => { entry_WorkingCompanyAndUnit.Text = StringHelper.UppercaseWords(entry_WorkingCompanyAndUnit.Text); };
                entry_Title.TextChanged += (sender, e) => { entry_Title.Text = StringHelper.UppercaseWords(entry_Title.Text); };

                #endregion

            });
        }

        /// <summary>
        /// Checks every field instead of stopping at the first empty one, so all errors show at
        /// once. Each empty field gets a red border and a visible message, and each filled field
        /// has both cleared. Returns true only when no check set isError.
        /// </summary>
        private bool RequiredControl() {
            var isError = false;

            if (string.IsNullOrEmpty(_viewModel.FirstnameText)) {
                lbl_FirstnameError.Text = "Bu alanı doldurmalısın";
                lbl_FirstnameError.IsVisible = true;
                frame_Firstname.BorderColor = Constants.Statics.WelvetoRed;
                isError = true;
            }
            else {
                frame_Firstname.BorderColor = Color.Transparent;
                lbl_FirstnameError.Text = string.Empty;
                lbl_FirstnameError.IsVisible = false;
            }


            if (string.IsNullOrEmpty(_viewModel.LastnameText)) {
                frame_Lastname.BorderColor = Constants.Statics.WelvetoRed;
                lbl_LastnameError.Text = "Bu alanı doldurmalısın";
                lbl_LastnameError.IsVisible = true;
                isError = true;
            }
            else {
                frame_Lastname.BorderColor = Color.Transparent;
                lbl_LastnameError.Text = string.Empty;
                lbl_LastnameError.IsVisible = false;
            }

            // The country-code check marks the picker and the phone error label but does not set
            // isError, so a missing code alone does not block saving.
            if (!_viewModel.SelectedCountryCode.HasValue) {
                picker_CountryCode.PickerIsNotValid = true;
                lbl_CellPhoneError.Text = "Bu alanı doldurmalısın";
                lbl_CellPhoneError.IsVisible = true;
            }
            else {
                picker_CountryCode.PickerIsNotValid = false;
                lbl_CellPhoneError.Text = string.Empty;
                lbl_CellPhoneError.IsVisible = false;
            }

            // This check writes to the same phone error label as the country-code check. Because
            // it runs later, its result decides whether that label stays visible. For example,
            // with no code selected but a number entered, the label ends up hidden.
            if (string.IsNullOrEmpty(_viewModel.MobilePhoneText)) {
                frame_MobilePhone.BorderColor = Constants.Statics.WelvetoRed;
                lbl_CellPhoneError.Text = "Bu alanı doldurmalısın";
                lbl_CellPhoneError.IsVisible = true;
                isError = true;
            }
            else {
                frame_MobilePhone.BorderColor = Color.Transparent;
                lbl_CellPhoneError.Text = string.Empty;
                lbl_CellPhoneError.IsVisible = false;
            }


            if (string.IsNullOrEmpty(_viewModel.WorkingCompanyAndUnitText)) {
                frame_WorkingCompanyAndUnit.BorderColor = Constants.Statics.WelvetoRed;
                lbl_WorkingCompanyError.Text = "Bu alanı doldurmalısın";
                lbl_WorkingCompanyError.IsVisible = true;
                isError = true;
            }
            else {
                frame_WorkingCompanyAndUnit.BorderColor = Color.Transparent;
                lbl_WorkingCompanyError.Text = string.Empty;
                lbl_WorkingCompanyError.IsVisible = false;
            }

            if (string.IsNullOrEmpty(_viewModel.TitleText)) {
                frame_Title.BorderColor = Constants.Statics.WelvetoRed;
                lbl_TitleError.Text = "Bu alanı doldurmalısın";
                lbl_TitleError.IsVisible = true;
                isError = true;
            }
            else {
                frame_Title.BorderColor = Color.Transparent;
                lbl_TitleError.Text = string.Empty;
                lbl_TitleError.IsVisible = false;
            }
            return !isError;
        }

        /// <summary>
        /// Skipped while another call is running. Otherwise it fetches the reference, then copies
        /// its fields into the view model on the main thread so the bound entries update.
        /// </summary>
        private async Task GetAndSetReferenceDetail() {
            if (!_viewModel.IsBusy) {
                await _viewModel.RunSafe(_viewModel.GetReference(ApplicationId, ReferenceId), true);
                Device.BeginInvokeOnMainThread(() => {
                    _viewModel.FirstnameText = _viewModel.ApplicantReference.Name;
                    _viewModel.LastnameText = _viewModel.ApplicantReference.SurName;
                    // Spaces are removed from the stored phone number, so "555 123 45 67" becomes
                    // "5551234567". A null or empty phone number becomes an empty string, which
                    // validation will flag.
                    _viewModel.MobilePhoneText = !string.IsNullOrEmpty(_viewModel.ApplicantReference.CellPhone) ? _viewModel.ApplicantReference.CellPhone.Replace(" ", "") : string.Empty;
                    _viewModel.WorkingCompanyAndUnitText = _viewModel.ApplicantReference.CompanyName;
                    _viewModel.TitleText = _viewModel.ApplicantReference.Position;

                    #region CustomPickers
                    // An empty Guid means no country is stored, so the picker keeps its current
                    // state. Otherwise the matching item is found in CountryCodes, which is why
                    // the codes must be loaded first.
                    if (_viewModel.ApplicantReference.CountryId != Guid.Empty) {
                        _viewModel.SelectedCountryCode = _viewModel.ApplicantReference.CountryId;
                        picker_CountryCode.SetSelectedItem = _viewModel.CountryCodes.FirstOrDefault(z => (Guid)(z as Models.PickerItemModel<Guid>).Value == _viewModel.SelectedCountryCode);

                    }
                    #endregion
                });
            }
        }

        #endregion

        #region Props

        private bool _isCreatePage;
        private Guid _applicationId;
        private Guid _referenceId;

        /// <summary>
        /// Must be set before the page first appears, because BuildUI reads it once to pick between
        /// create and update mode and choose which buttons to show.
        /// </summary>
        public bool IsCreatePage {
            get { return _isCreatePage; }
            set {
                if (_isCreatePage == value) {
                    return;
                }
                _isCreatePage = value;
                OnPropertyChanged(nameof(IsCreatePage));
            }
        }

        /// <summary>
        /// Passed to every get, add, update and delete call. The equality guard skips the change
        /// notification when the value is unchanged.
        /// </summary>
        public Guid ApplicationId {
            get { return _applicationId; }
            set {
                if (_applicationId == value) {
                    return;
                }
                _applicationId = value;
                OnPropertyChanged(nameof(ApplicationId));
            }
        }

        /// <summary>
        /// Used only in update mode, where it selects which reference to load and, through
        /// ApplicantReferenceId, which one to update or delete.
        /// </summary>
        public Guid ReferenceId {
            get { return _referenceId; }
            set {
                if (_referenceId == value) {
                    return;
                }
                _referenceId = value;
                OnPropertyChanged(nameof(ReferenceId));
            }
        }

        #endregion
    }
}
