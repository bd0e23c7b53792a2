/*
 * Code-behind for a modal page that loads an applicant's business card, lets the user edit name,
 * surname and an optional mobile phone with country code, and saves it back. One view model
 * instance is both the binding context and the shared state for every handler. On first
 * appearance, country codes are loaded before the card, so the picker can be set to the card's
 * country. Approve validates with RequiredControl before calling the save, and every exit sends
 * the "IsPagePopuped" message so listeners learn the modal closed.
 */
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using ApplicantApp.Models;
using System;
using ApplicantApp.ViewModels;
using ApplicantApp.ViewModels.ApplicationProcess;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.Connectivity;
using System.Linq;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateBusinessCardPage : ContentPage
    {
        /// <summary>
        /// Created with the page and shared by all handlers, so the loaded flags, the busy state
        /// and the field values persist while the page instance lives.
        /// </summary>
        UpdateBusinessCardPageViewModel _viewModel = new UpdateBusinessCardPageViewModel();

        public UpdateBusinessCardPage()
        {
            InitializeComponent();
            BindingContext = _viewModel;

            TapGestureRecognizer closeTapGestureRecognizer = new TapGestureRecognizer();
            closeTapGestureRecognizer.Tapped += (sender, e) =>
            {
                MessagingCenter.Send(this, "IsPagePopuped");

                // Not awaited, so the handler returns while the pop animation is still running.
                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(closeTapGestureRecognizer);

            TapGestureRecognizer cancelTapGestureRecognizer = new TapGestureRecognizer();
            cancelTapGestureRecognizer.Tapped += (sender, e) =>
            {
                MessagingCenter.Send(this, "IsPagePopuped");

                Navigation.PopModalAsync();
            };
            stack_Cancel.GestureRecognizers.Add(cancelTapGestureRecognizer);

            TapGestureRecognizer usePhoneOnBusinessCardTapGestureRecognizer = new TapGestureRecognizer();
            usePhoneOnBusinessCardTapGestureRecognizer.Tapped += (s, e) =>
            {
                // The branch reads the flag before it is flipped. False becomes true, which gives
                // the gray icon and shows the phone area. True becomes false, which gives the red
                // icon and hides it. This matches the pairing BuildUI uses at load.
                if (!_viewModel.UsePhoneOnBusinessCard)
                {
                    img_UsePhoneOnBoardingCard.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_checkbox_gray.svg");
                    stack_CellPhoneOutter.IsVisible = true;
                }
                else
                {
                    img_UsePhoneOnBoardingCard.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_checkbox_red.svg");
                    stack_CellPhoneOutter.IsVisible = false;
                }

                _viewModel.UsePhoneOnBusinessCard = !_viewModel.UsePhoneOnBusinessCard;

                // Turning the phone option off drops any typed number, so a hidden value is not
                // saved.
                if (!_viewModel.UsePhoneOnBusinessCard)
                    _viewModel.MobilePhone = string.Empty;
            };
            stack_UsePhoneOnBoardingCard.GestureRecognizers.Add(usePhoneOnBusinessCardTapGestureRecognizer);

            TapGestureRecognizer approveTapGestureRecognizer = new TapGestureRecognizer();
            approveTapGestureRecognizer.Tapped += async (sender, e) =>
            {
                // Validation runs before the busy check, so error labels still update on a tap
                // made while a save is in progress.
                if (RequiredControl())
                {
                    // The IsBusy guard stops repeated taps from starting a second save before the
                    // first one finishes.
                    if (!_viewModel.IsBusy)
                    {
                        // The page sends its messages and closes only when Run reports success. On
                        // failure it stays open with the user's edits intact.
                        if (await _viewModel.Run(_viewModel.UpdateApplicantBusinessCard(ApplicationId)))
                        {
                            MessagingCenter.Send(this, "IsPagePopuped");
                            MessagingCenter.Send(this, "ApproveBusinessCardMessage");
                            await Navigation.PopModalAsync();
                        }
                    }
                }
            };
            stack_Approve.GestureRecognizers.Add(approveTapGestureRecognizer);

            entry_PrefferedName.TextChanged += (s, e) =>
            {
                // The text is lowercased first, then passed to StringHelper.UppercaseWords, so
                // mixed casing is normalized whatever the input was.
                _viewModel.PrefferedName = StringHelper.UppercaseWords(_viewModel.PrefferedName.ToLower());
            };

            entry_Surname.TextChanged += (s, e) =>
            {
                _viewModel.Surname = StringHelper.UppercaseWords(_viewModel.Surname.ToLower());
            };
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Also sent here so listeners learn of the close however the page leaves.
            MessagingCenter.Send(this, "IsPagePopuped");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The IsLoaded guard stops the card from being loaded again each time the page
            // reappears, which would overwrite the user's edits.
            if (!_viewModel.IsLoaded)
                await BuildUI();
        }

        async Task BuildUI()
        {
            // Device.BeginInvokeOnMainThread returns void, so the await in OnAppearing finishes
            // once this work is queued, not once loading has completed.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Country codes must be loaded first, because the picker selection below searches
                // CountryCodes.
                await _viewModel.RunSafe(_viewModel.GetCountryCodes());

                // The handler is attached before SetSelectedItem is assigned, so the selection
                // restored from the card flows back into SelectedCountryCode. It runs on every
                // picker property change and ignores changes while no value is picked.
                picker_CountryCode.PropertyChanged += async (sender, e) =>
                {
                    if ((sender as ApplicantApp.FormControls.CustomPicker).GetPickerValue != null)
                    {
                        PickerItemModel<Guid> pickerDoubleValue = ((sender as ApplicantApp.FormControls.CustomPicker).GetPickerValue as ApplicantApp.Models.PickerItemModel<Guid>);
                        _viewModel.SelectedCountryCode = pickerDoubleValue.Value;
                    }
                };

                if (await _viewModel.Run(_viewModel.GetApplicantBusinessCard(ApplicationId)))
                {
                    if (_viewModel.ApplicantBusinessCard != null)
                    {
                        _viewModel.PrefferedName = _viewModel.ApplicantBusinessCard.Name;
                        _viewModel.Surname = _viewModel.ApplicantBusinessCard.Surname;
                        _viewModel.SelectedCountryCode = _viewModel.ApplicantBusinessCard.CountryId;
                        // Spaces are stripped from the stored number. For example, "555 123 45 67"
                        // becomes "5551234567". Null or empty becomes string.Empty.
                        _viewModel.MobilePhone = !string.IsNullOrEmpty(_viewModel.ApplicantBusinessCard.MobilePhone) ? _viewModel.ApplicantBusinessCard.MobilePhone.Replace(" ", string.Empty) : string.Empty;
                        _viewModel.UsePhoneOnBusinessCard = _viewModel.ApplicantBusinessCard.UsePhoneOnBusinessCard;

                        // Only the "not used" state is applied to the icon and the phone area
                        // here.
                        if (!_viewModel.UsePhoneOnBusinessCard)
                        {
                            img_UsePhoneOnBoardingCard.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_checkbox_red.svg");
                            stack_CellPhoneOutter.IsVisible = false;
                        }

                        var selectedCountryCode = _viewModel.ApplicantBusinessCard.CountryId;
                        // Guid.Empty means the card has no country. In that case the first code is
                        // preselected, or null if the list is empty.
                        if (selectedCountryCode != Guid.Empty)
                        {
                            _viewModel.SelectedCountryCode = _viewModel.ApplicantBusinessCard.CountryId;
                            // FirstOrDefault yields null when the card's country is not in the
                            // loaded list.
                            picker_CountryCode.SetSelectedItem = _viewModel.CountryCodes.FirstOrDefault(z => (z as PickerItemModel<Guid>).Value == _viewModel.SelectedCountryCode);

                        }
                        else
                        {
                            picker_CountryCode.SetSelectedItem = _viewModel.CountryCodes.Any() ? _viewModel.CountryCodes.FirstOrDefault() : null;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Returns true when every field is valid. Each check runs without short-circuiting, so all
        /// errors show at once. For example, an empty name with a filled surname marks only the
        /// name frame red and returns false.
        /// </summary>
        bool RequiredControl()
        {
            bool isRequired = false;

            if (string.IsNullOrEmpty(_viewModel.PrefferedName))
            {
                lbl_FirstnameError.Text = "Bu alanı doldurmalısın";
                lbl_FirstnameError.IsVisible = true;
                frame_Firstname.BorderColor = Statics.WelvetoRed;
                isRequired = true;
            }
            else
            {
                frame_Firstname.BorderColor = Color.Transparent;
                lbl_FirstnameError.Text = string.Empty;
                lbl_FirstnameError.IsVisible = false;
            }

            if (string.IsNullOrEmpty(_viewModel.Surname))
            {
                frame_Lastname.BorderColor = Statics.WelvetoRed;
                lbl_LastnameError.Text = "Bu alanı doldurmalısın.";
                lbl_LastnameError.IsVisible = true;
                isRequired = true;
            }
            else
            {
                frame_Lastname.BorderColor = Color.Transparent;
                lbl_LastnameError.Text = string.Empty;
                lbl_LastnameError.IsVisible = false;
            }

            // Country and phone are required only when the phone option is on. Otherwise their
            // error state is left as it was.
            if (_viewModel.UsePhoneOnBusinessCard)
            {
                // A missing country code shows an error and sets isRequired.
                if (!_viewModel.SelectedCountryCode.HasValue)
                {
                    picker_CountryCode.PickerIsNotValid = true;
                    lbl_CellPhoneError.Text = "Bu alanı doldurmalısın";
                    lbl_CellPhoneError.IsVisible = true;
                    isRequired = true;
                }
                else
                {
                    picker_CountryCode.PickerIsNotValid = false;
                    lbl_CellPhoneError.Text = string.Empty;
                    lbl_CellPhoneError.IsVisible = false;
                }

                // The phone check runs after the country check and shares lbl_CellPhoneError. A
                // filled number clears that label only when a country code is selected.
                if (string.IsNullOrEmpty(_viewModel.MobilePhone))
                {
                    frame_MobilePhone.BorderColor = Statics.WelvetoRed;
                    lbl_CellPhoneError.Text = "Bu alanı doldurmalısın";
                    lbl_CellPhoneError.IsVisible = true;
                    isRequired = true;
                }
                else
                {
                    frame_MobilePhone.BorderColor = Color.Transparent;
                    if (_viewModel.SelectedCountryCode.HasValue)
                    {
                        lbl_CellPhoneError.Text = string.Empty;
                        lbl_CellPhoneError.IsVisible = false;
                    }
                }
            }

            return !isRequired;
        }

        /// <summary>
        /// Holds the application identifier that both loading and saving pass to the view model.
        /// </summary>
        Guid _applicationId;

        public Guid ApplicationId
        {
            get { return _applicationId; }
            set
            {
                // The equality check skips the change notification when the value is set to the
                // one already stored.
                if (_applicationId == value)
                    return;

                _applicationId = value;
                OnPropertyChanged(nameof(ApplicationId));
            }
        }
    }
}
