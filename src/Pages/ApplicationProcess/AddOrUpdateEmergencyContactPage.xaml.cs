/*
 * A modal page lets the user add, edit or clear one emergency contact kept in its view model. On
 * appearing it loads country codes and, unless the view model reports IsLoaded, builds the UI on
 * the main thread. In create mode it shows Cancel and Add and preselects the first country code.
 * Otherwise it fetches the saved contact into the fields and shows Update and Delete. Each
 * successful save sends "IsPagePopuped" and "RefreshApplicantEmergencyContact" and closes the
 * modal, so IsCreatePage must be set before the page appears.
 */
using ApplicantApp.Constants;
using ApplicantApp.Models;
using ApplicantApp.ViewModels.ApplicationProcess;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddOrUpdateEmergencyContactPage : ContentPage
    {
        /// <summary>
        /// Created with the page and kept for its lifetime; it is the binding context and holds
        /// every field value plus the busy and loaded flags.
        /// </summary>
        private AddOrUpdateEmergencyContactPageViewModel _viewModel = new AddOrUpdateEmergencyContactPageViewModel();

        public AddOrUpdateEmergencyContactPage()
        {
            InitializeComponent();

            this.BindingContext = _viewModel;

            var closeEmergencyPage = new TapGestureRecognizer();
            // Close and Cancel both notify listeners and pop the modal without saving.
            // OnDisappearing sends the same message again.
            closeEmergencyPage.Tapped += (sender, e) =>
            {
                MessagingCenter.Send(this, "IsPagePopuped");

                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(closeEmergencyPage);

            var canclEmergencyPage = new TapGestureRecognizer();
            canclEmergencyPage.Tapped += (sender, e) =>
            {
                MessagingCenter.Send(this, "IsPagePopuped");

                Navigation.PopModalAsync();
            };
            stack_Cancel.GestureRecognizers.Add(canclEmergencyPage);

            var emergencyPageAdd = new TapGestureRecognizer();
            // Add and Update share this body. Validation runs first, so error labels appear even
            // while a save is in progress. The busy check then stops a second tap from starting a
            // parallel save. Both call UpdateApplicantEmergencyContact; the visible button is the
            // only difference.
            emergencyPageAdd.Tapped += async (sender, e) =>
            {
                if (RequireControl())
                {
                    if (_viewModel.IsBusy)
                    {
                        return;
                    }

                    var isResultSuccess = await _viewModel.Run(_viewModel.UpdateApplicantEmergencyContact());
                    // On failure the page stays open with the entered values, so the user can
                    // retry.
                    if (isResultSuccess)
                    {
                        MessagingCenter.Send(this, "IsPagePopuped");

                        // The refresh message goes out before the modal closes, so the listening
                        // page can reload the stored contact.
                        MessagingCenter.Send(this, "RefreshApplicantEmergencyContact");

                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Add.GestureRecognizers.Add(emergencyPageAdd);

            var emergencyPageUpdate = new TapGestureRecognizer();
            emergencyPageUpdate.Tapped += async (sender, e) =>
            {
                if (RequireControl())
                {
                    if (_viewModel.IsBusy)
                    {
                        return;
                    }

                    var isResultSuccess = await _viewModel.Run(_viewModel.UpdateApplicantEmergencyContact());
                    if (isResultSuccess)
                    {
                        MessagingCenter.Send(this, "IsPagePopuped");

                        MessagingCenter.Send(this, "RefreshApplicantEmergencyContact");

                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Update.GestureRecognizers.Add(emergencyPageUpdate);

            var emergencyPageDelete = new TapGestureRecognizer();
            // Delete skips RequireControl because it deliberately saves empty fields. It blanks
            // all four strings and the country code, then reuses the same update call to remove
            // the contact.
            emergencyPageDelete.Tapped += async (sender, e) =>
            {
                if (_viewModel.IsBusy)
                {
                    return;
                }

                _viewModel.EmergencyName = string.Empty;
                _viewModel.EmergencySurname = string.Empty;
                _viewModel.EmergencyPhoneNumber = string.Empty;
                _viewModel.EmergencyRelationLevel = string.Empty;

                _viewModel.SelectedCountryCode = null;

                var isResultSuccess = await _viewModel.Run(_viewModel.UpdateApplicantEmergencyContact());
                if (isResultSuccess)
                {
                    MessagingCenter.Send(this, "IsPagePopuped");

                    MessagingCenter.Send(this, "RefreshApplicantEmergencyContact");

                    await Navigation.PopModalAsync();
                }
            };
            stack_Delete.GestureRecognizers.Add(emergencyPageDelete);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Also sent here so listeners learn of the close however the page leaves.
            MessagingCenter.Send(this, "IsPagePopuped");
        }

        /// <summary>
        /// Country codes are loaded on every appearance, before BuildUI. Both the create-mode
        /// default and the edit-mode selection look entries up in CountryCodes.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await _viewModel.GetCountryCodes();

            if (!_viewModel.IsLoaded)
            {
                await BuildUI();
            }
        }

        private async System.Threading.Tasks.Task BuildUI()
        {
            // The returned task completes as soon as this work is queued. OnAppearing therefore
            // does not wait for the picker setup or the edit-mode fetch to finish.
            Device.BeginInvokeOnMainThread(async () =>
            {
                picker_CountryCode.PickerSource = _viewModel.CountryCodes;
                // Fires on any picker property change, but copies a value only when GetPickerValue
                // is non-null. Clearing the picker therefore leaves SelectedCountryCode unchanged.
                // A new handler is attached each time BuildUI runs.
                picker_CountryCode.PropertyChanged += async (sender, e) =>
                {
                    if ((sender as FormControls.CustomPicker).GetPickerValue != null)
                    {
                        var selectedItem = (sender as FormControls.CustomPicker).GetPickerValue as PickerItemModel<Guid>;
                        _viewModel.SelectedCountryCode = selectedItem.Value;
                    }
                };

                if (IsCreatePage)
                {
                    stack_Cancel.IsVisible = true;
                    stack_Add.IsVisible = true;

                    stack_Delete.IsVisible = false;
                    stack_Update.IsVisible = false;

                    // Takes the first entry as the default. If the list is empty or its first item
                    // is not a PickerItemModel<Guid>, nothing is preselected and
                    // SelectedCountryCode keeps its current value.
                    var defaultCountryCode = _viewModel.CountryCodes
                        .Select(x => x as PickerItemModel<Guid>)
                        .FirstOrDefault();

                    if (defaultCountryCode != null)
                    {
                        _viewModel.SelectedCountryCode = defaultCountryCode.Value;
                        picker_CountryCode.ItemText = defaultCountryCode.Text;
                    }
                }
                else
                {
                    // The fields are filled before the Update and Delete buttons become visible.
                    await GetAndSetEmergencyContact();

                    stack_Delete.IsVisible = true;
                    stack_Update.IsVisible = true;

                    stack_Cancel.IsVisible = false;
                    stack_Add.IsVisible = false;
                }
            });
        }

        private async System.Threading.Tasks.Task GetAndSetEmergencyContact()
        {
            // While the view model is busy the fetch is skipped entirely, and the fields stay as
            // they are.
            if (_viewModel.IsBusy)
            {
                return;
            }

            // The result of RunSafe is not checked; the lines below read
            // EmergencyContactResponseModel regardless.
            await _viewModel.RunSafe(_viewModel.GetApplicantEmergencyContact());

            _viewModel.EmergencyName = _viewModel.EmergencyContactResponseModel.EmergencyName;
            _viewModel.EmergencySurname = _viewModel.EmergencyContactResponseModel.EmergencySurname;
            // Spaces are stripped, so "555 123 45 67" becomes "5551234567". A null or empty number
            // becomes an empty string.
            _viewModel.EmergencyPhoneNumber = !string.IsNullOrEmpty(_viewModel.EmergencyContactResponseModel.EmergencyPhoneNumber) ? _viewModel.EmergencyContactResponseModel.EmergencyPhoneNumber.Replace(" ", string.Empty) : string.Empty;
            _viewModel.EmergencyRelationLevel = _viewModel.EmergencyContactResponseModel.EmergencyRelationLevel;

            // Guid.Empty means no saved country. In that case the picker and SelectedCountryCode
            // are left untouched.
            if (_viewModel.EmergencyContactResponseModel.CountryId != Guid.Empty)
            {
                _viewModel.SelectedCountryCode = _viewModel.EmergencyContactResponseModel.CountryId;

                // Selects the loaded entry whose Value matches the saved id, or null when no
                // loaded code has that Guid.
                picker_CountryCode.SetSelectedItem = _viewModel.CountryCodes.FirstOrDefault(z => (z as PickerItemModel<Guid>).Value == _viewModel.SelectedCountryCode);
            }
        }

        public bool RequireControl()
        {
            // Every field is checked even after one fails, so all errors show at once. Fields that
            // now pass have any earlier error label and red border cleared.
            var isError = false;

            //Emergency Contact First Name
            if (string.IsNullOrEmpty(_viewModel.EmergencyName))
            {
                lbl_EmergencyNameError.IsVisible = true;
                lbl_EmergencyNameError.Text = "Bu alanı doldurmalısın";
                frame_EmergencyName.BorderColor = Statics.WelvetoRed;

                isError = true;
            }
            else
            {
                frame_EmergencyName.BorderColor = Color.Transparent;
                lbl_EmergencyNameError.IsVisible = false;
                lbl_EmergencyNameError.Text = string.Empty;
            }

            //Emergency Contact Last Name
            if (string.IsNullOrEmpty(_viewModel.EmergencySurname))
            {
                lbl_EmergencySurnameError.IsVisible = true;
                lbl_EmergencySurnameError.Text = "Bu alanı doldurmalısın";
                frame_EmergencySurname.BorderColor = Statics.WelvetoRed;

                isError = true;
            }
            else
            {
                frame_EmergencySurname.BorderColor = Color.Transparent;
                lbl_EmergencySurnameError.IsVisible = false;
                lbl_EmergencySurnameError.Text = string.Empty;
            }

            //Emergency Contact Phone Number
            if (string.IsNullOrEmpty(_viewModel.EmergencyPhoneNumber))
            {
                lbl_EmergencyPhoneNumberError.IsVisible = true;
                lbl_EmergencyPhoneNumberError.Text = "Bu alanı doldurmalısın";
                frame_EmergencyPhoneNumber.BorderColor = Statics.WelvetoRed;

                isError = true;
            }
            else
            {
                frame_EmergencyPhoneNumber.BorderColor = Color.Transparent;
                lbl_EmergencyPhoneNumberError.IsVisible = false;
                lbl_EmergencyPhoneNumberError.Text = string.Empty;
            }

            //Emergency Contact Relation Level
            if (string.IsNullOrEmpty(_viewModel.EmergencyRelationLevel))
            {
                lbl_EmergencyRelationLevelError.IsVisible = true;
                lbl_EmergencyRelationLevelError.Text = "Bu alanı doldurmalısın";
                frame_EmergencyRelationLevel.BorderColor = Statics.WelvetoRed;

                isError = true;
            }
            else
            {
                frame_EmergencyRelationLevel.BorderColor = Color.Transparent;
                lbl_EmergencyRelationLevelError.IsVisible = false;
                lbl_EmergencyRelationLevelError.Text = string.Empty;
            }

            // True only when all four values are non-empty; a value of spaces alone counts as
            // filled.
            return !isError;
        }

        private bool _isCreatePage;
        public bool IsCreatePage
        {
            get { return _isCreatePage; }
            set
            {
                // PropertyChanged is raised only on a real change, so setting the same mode twice
                // does nothing.
                if (_isCreatePage == value)
                {
                    return;
                }

                _isCreatePage = value;
                OnPropertyChanged(nameof(IsCreatePage));
            }
        }
    }
}
