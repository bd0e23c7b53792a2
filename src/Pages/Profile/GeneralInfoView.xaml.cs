/*
 * Drives the applicant's general-information profile tab, keeping every value in the single
 * _viewModel and saving most edits back through it as they happen. The constructor inserts the
 * profile header and wires tap gestures for photo upload, CV upload, and the military-status and
 * disability-reason modal pages. OnAppearing calls BuildUI only while the view model is not yet
 * loaded. BuildUI fetches the profile on the main thread, fills the controls through
 * FillApplicantGeneralInfo, then attaches the change handlers that persist edits. IsPagePopuped is
 * shared by the modal taps and reset by MessagingCenter messages, so only one modal is pushed at a
 * time.
 */
using Acr.UserDialogs;
using ApplicantApp.Constants;
using ApplicantApp.Dependency.File;
using ApplicantApp.Dependency.PicturePicker;
using ApplicantApp.FormControls;
using ApplicantApp.Pages.Profile.Partials;
using ApplicantApp.ViewModels.Profile;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralInfoView : ContentView
    {
        private bool _internalFlag1;
        private bool _internalFlag2;
        private bool _internalFlag3;
        private bool _showAlert;

        /// <summary>
        /// Read only in FillApplicantGeneralInfo. When true, an empty mobile phone, a missing city
        /// or an unset district shows the matching error label while the form is filled. It never
        /// blocks saving.
        /// </summary>
        public bool ShowControlError { get; set; } = false;

        /// <summary>
        /// When true, BuildUI shows and loads the disability section even if the profile is not
        /// marked handicapped.
        /// </summary>
        public bool IsDisabledJob { get; set; } = false;
        /// <summary>
        /// When true, BuildUI skips the block that enables the pickers, the phone entry and the
        /// upload frames, so they keep the state declared in XAML.
        /// </summary>
        public bool IsCVReadOnly { get; set; } = false;

        /// <summary>
        /// Guards against stacking modals on repeated taps. It is set before each PushModalAsync
        /// and cleared by OnAppearing and by the message subscriptions below.
        /// </summary>
        private bool _isPagePopuped;
        public bool IsPagePopuped
        {
            get { return _isPagePopuped; }
            set
            {
                if (_isPagePopuped != value)
                {
                    _isPagePopuped = value;
                    OnPropertyChanged();
                }
            }
        }

        public IUserDialogs PageDialog = Acr.UserDialogs.UserDialogs.Instance;
        /// <summary>
        /// The same instance is the BindingContext, so values written to it here reach the bound
        /// controls.
        /// </summary>
        public GeneralInfoViewViewModel _viewModel = new GeneralInfoViewViewModel();

        public GeneralInfoView()
        {
            InitializeComponent();
            BindingContext = _viewModel;

            var partialHeader = new ProfileHeaderPartialView
            {
                CurrentProfileTab = CurrentProfileTabs.GeneralInfo
            };
            // Index 0 places the header above the content declared in XAML. OnLoad runs only after
            // the header has been added.
            stack_Container.Children.Insert(0, partialHeader);
            partialHeader.OnLoad();

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += async (s, e) =>
            {
                // Runs after the user picks a picture. A null result or an empty Base64 makes the
                // handler do nothing.
                PictureData file = await DependencyService.Get<IPicturePicker>()?.GetImageStreamAsync();

                if (file != null && !string.IsNullOrEmpty(file.Base64))
                {
                    // The extension test is a case-sensitive substring match anywhere in the name.
                    // "photo.jpg" passes, but "photo.JPG" is rejected unless another listed
                    // lowercase extension appears in the name. HEIC pictures are rejected whatever
                    // their name.
                    if (file.IsHEICFormat || !file.FileName.Contains(".png") && !file.FileName.Contains(".jpg") && !file.FileName.Contains(".jpeg") && !file.FileName.Contains(".gif") && !file.FileName.Contains(".bmp") && !file.FileName.Contains(".svg") && !file.FileName.Contains(".tiff"))
                    {
                        file.Stream.Close();
                        await Task.Delay(1500);
                        ShowErrorMessage("Dosya tipi uygun değil.");
                        return;
                    }

                    //max 5MB
                    if (file.Base64.Length > 6613310)
                    {
                        // The size limit is checked against the Base64 text length, not the
                        // decoded byte count. Rejected pictures have their stream closed, and the
                        // message appears 1.5 s later.
                        file.Stream.Close();
                        await Task.Delay(1500);
                        ShowErrorMessage("Fotoğraf boyutu 5MB'den az olmalıdır.");
                        return;
                    }


                    // Shown before the upload starts. It is hidden and cleared again on failure.
                    Label_UploadedPicture.IsVisible = true;
                    if (await _viewModel.Run<bool>(_viewModel.UploadApplicantProfilePhoto(file.Base64)))
                    {
                        // On success the image is kept app-wide, rendered here, and broadcast with
                        // its Base64 to subscribers of "UpdateProfilePictureMessage".
                        App.ApplicantImageBase64 = file.Base64;
                        FillProfilePhoto();

                        MessagingCenter.Send(this, "UpdateProfilePictureMessage", file.Base64);
                    }
                    else
                    {
                        Label_UploadedPicture.IsVisible = false;
                        Label_UploadedPicture.Text = string.Empty;
                    }

                }
            };
            stack_UploadProfileImage.GestureRecognizers.Add(tapGestureRecognizer);

            TapGestureRecognizer tapGestureRecognizer_1 = new TapGestureRecognizer();
            tapGestureRecognizer_1.Tapped += async (sender, e) =>
            {
                var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                // Without storage permission, this tap only requests it and then stops. The user
                // must tap again once permission is granted before the file picker opens.
                if (permissionStatus != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });
                    PermissionStatus status = results[Permission.Storage];
                }
                else
                {
                    FileData filePickerResult = await FilePicker.Current.PickFile(null);
                    await Task.Delay(1500);

                    // A cancelled pick or an empty file is ignored silently. The 1.5 s delay above
                    // runs either way.
                    if (filePickerResult != null && filePickerResult.DataArray != null && filePickerResult.DataArray.Length > 0)
                    {
                        string fileName = filePickerResult.FileName;
                        // This is a case-sensitive substring test for ".pdf". A rejected file
                        // shows its alert about 3 s after the pick because of the two delays.
                        if (!fileName.Contains(".pdf"))
                        {
                            await Task.Delay(1500);
                            ShowAlertMessage("CV Dökümanı pdf uzantılı olmalı.");
                            return;
                        }
                        string base64String = Convert.ToBase64String(filePickerResult.DataArray);

                        // These must be assigned before UploadApplicantCV, which is called with no
                        // arguments and runs on this view model.
                        _viewModel.FileName = fileName;
                        _viewModel.Base64String = base64String;
                        _viewModel.MimeType = "application/pdf";

                        if (await _viewModel.Run<bool>(_viewModel.UploadApplicantCV()))
                        {
                            FillDocument();
                        }
                    }
                }
            };
            stack_UploadCVDocument.GestureRecognizers.Add(tapGestureRecognizer_1);

            TapGestureRecognizer tapGestureRecognizer_2 = new TapGestureRecognizer();
            tapGestureRecognizer_2.Tapped += (s, e) =>
            {
                // A second tap while the modal is open does nothing until the flag is cleared.
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    Navigation.PushModalAsync(new AddOrUpdateMilitaryStatusPage());
                }
            };
            frame_UpdateMilitaryStatus.GestureRecognizers.Add(tapGestureRecognizer_2);

            // Only the modal's "IsPagePopuped" message re-enables the military-status tap.
            MessagingCenter.Subscribe<AddOrUpdateMilitaryStatusPage>(this, "IsPagePopuped", obj =>
            {
                IsPagePopuped = false;
            });

            TapGestureRecognizer tapGestureRecognizer_3 = new TapGestureRecognizer();
            tapGestureRecognizer_3.Tapped += (sender, e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    // The last stored selection is passed back in, or an empty list if none is
                    // stored yet. The result returns on "DisabledInformationMessageCenter", which
                    // the subscription below handles.
                    Navigation.PushModalAsync(new LookupSearchPage
                    {
                        AvailableLookupItems = _viewModel.AvailableDisabledLookupItems == null ? new List<LookupItemModel>() : _viewModel.AvailableDisabledLookupItems,
                        LookupTitle = "Engellilik Sebebi Ekle",
                        PlaceholderText = "Örn: Görme",
                        LookupServiceType = LookupServiceTypes.HandicappedReasons,
                        MessageName = "DisabledInformationMessageCenter",
                        MultiSelectable = true,
                        OnlyTextSupport = true,
                        MaxLength = 50
                    });
                }
            };
            frame_AddDisabled.GestureRecognizers.Add(tapGestureRecognizer_3);

            MessagingCenter.Subscribe<LookupSearchPage, List<LookupItemModel>>(this, "DisabledInformationMessageCenter", async (page, selection) =>
            {
                // The flag is cleared even for a null selection. Only a non-null selection changes
                // the stored data.
                IsPagePopuped = false;
                var lookupResult = selection;
                if (lookupResult != null)
                {
                    _viewModel.AvailableDisabledLookupItems = lookupResult;

                    // The lists are cleared in place or created, so after this handler they hold
                    // only the latest selection.
                    if (_viewModel.HandicappedReasonList != null)
                        _viewModel.HandicappedReasonList.Clear();
                    else
                        _viewModel.HandicappedReasonList = new List<LookupItemModel>();

                    if (_viewModel.HandicappedOtherReasonList != null)
                        _viewModel.HandicappedOtherReasonList.Clear();
                    else
                        _viewModel.HandicappedOtherReasonList = new List<string>();

                    // Items are split by OnlyText. For example, one catalogue item and one typed
                    // entry "Other" give one LookupItemModel in HandicappedReasonList and one
                    // string in HandicappedOtherReasonList.
                    foreach (var item in _viewModel.AvailableDisabledLookupItems)
                    {
                        if (item.OnlyText)
                        {
                            _viewModel.HandicappedOtherReasonList.Add(item.Text);
                        }
                        else
                        {
                            _viewModel.HandicappedReasonList.Add(new LookupItemModel
                            {
                                Value = item.Value,
                                DisplayText = item.text
                            });
                        }
                    }
                    // The save runs after both lists are rebuilt and is not skipped when the view
                    // model is busy.
                    await _viewModel.Run<bool>(_viewModel.ModifyApplicantHandicapped());
                }
            });

            control_HandicappedPercent.Unfocused += async (sender, e) =>
            {
                // Clearing the field sets HandicappedPercent to null without saving. Any non-empty
                // value is saved when focus leaves, unless the view model is busy.
                if (string.IsNullOrEmpty((sender as Controls.BorderlessEntry).Text))
                {
                    _viewModel.HandicappedPercent = null;
                    return;
                }

                if (!_viewModel.IsBusy)
                {
                    await _viewModel.Run<bool>(_viewModel.ModifyApplicantHandicapped());
                }
            };
        }

        public async void OnAppearing()
        {
            // Clearing the flag here re-enables the modal taps when this view becomes visible
            // again.
            IsPagePopuped = false;
            if (!_viewModel.IsLoaded)
            {
                await BuildUI();
                _viewModel.IsLoaded = true;
            }
        }

        private async Task BuildUI()
        {
            // Awaiting this completes once the lambda is queued on the main thread, not when it
            // finishes. OnAppearing therefore marks the view model loaded before the profile is
            // actually filled.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!_viewModel.IsBusy)
                    {
                        if (await _viewModel.Run<bool>(_viewModel.GetApplicantBasicProfileInfos()))
                        {
                            // A Gender value of 50178 triggers the military-status fetch. The same
                            // value also controls the military-status UI below and in
                            // FillApplicantGeneralInfo.
                            if (_viewModel.ApplicantBasicProfileInfos.Gender == 50178)
                            {
                                await _viewModel.Run<bool>(_viewModel.GetMilitaryStatus(), false);
                            }

                            // This completes before FillApplicantGeneralInfo, which reads
                            // CountryCodes and Cities to preselect the pickers.
                            await _viewModel.ListsLoaded;
                            FillApplicantGeneralInfo();

                            if (_viewModel.ApplicantBasicProfileInfos.HasProfilePhoto)
                            {
                                FillProfilePhoto();
                            }
                        }
                    }

                    // The save handlers are attached only after the form is filled, so the initial
                    // picker selections cause no saves. Because BuildUI runs once per loaded view
                    // model, the handlers are attached once.
                    entry_MobilePhone.Unfocused += async (sender, e) =>
                    {
                        if (!_viewModel.IsBusy)
                        {
                            await _viewModel.Run<bool>(_viewModel.UpdateGeneralInfo());
                        }
                    };

                    entry_MobilePhone.TextChanged += (sender, e) =>
                    {
                        // The error styling is removed as soon as any text is present. Emptying
                        // the field again does not restore it.
                        if (!string.IsNullOrEmpty((sender as Controls.BorderlessEntry).Text))
                        {
                            lbl_MobilePhoneError.IsVisible = false;
                            frame_MobilePhone.BorderColor = Color.Transparent;
                        }
                    };

                    picker_CountryCode.PropertyChanged += async (sender, e) =>
                    {
                        // This runs on every property change of the picker while it holds a value.
                        // Unlike the city and district handlers, it does not compare against the
                        // current selection before saving.
                        if ((sender as CustomPicker).GetPickerValue != null)
                        {
                            var selectedItem = (sender as CustomPicker).GetPickerValue as Models.PickerItemModel<Guid>;

                            _viewModel.SelectedCountryCode = selectedItem.Value;

                            if (selectedItem.Text == "+90")
                            {
                                entry_MobilePhone.MaxLength = 10;
                                // Switching to "+90" trims the stored number to 10 characters. For
                                // example, "05321234567" (11 characters) becomes "0532123456", and
                                // shorter values stay unchanged.
                                _viewModel.MobilePhoneText = string.IsNullOrEmpty(_viewModel.MobilePhoneText) ? string.Empty : _viewModel.MobilePhoneText.Length > 10 ? _viewModel.MobilePhoneText.Substring(0, 10) : _viewModel.MobilePhoneText;
                            }
                            else
                            {
                                entry_MobilePhone.MaxLength = 50;
                            }

                            if (!_viewModel.IsBusy)
                            {
                                await _viewModel.Run<bool>(_viewModel.UpdateGeneralInfo());
                            }
                        }
                    };

                    picker_City.PropertyChanged += async (sender, e) =>
                    {
                        if ((sender as CustomPicker).GetPickerValue != null)
                        {
                            var selectedItem = (sender as CustomPicker).GetPickerValue as Models.PickerItemModel<Guid>;
                            // The districts are reloaded only when the city actually changes. The
                            // district selection is cleared before the new source is assigned, and
                            // SelectedDistrict becomes Guid.Empty so the old district is not saved
                            // with the new city.
                            if (_viewModel.SelectedCity != selectedItem.Value)
                            {
                                picker_District.SetSelectedItem = null;

                                await _viewModel.GetDistricts(selectedItem.Value);
                                picker_District.PickerSource = _viewModel.Districts;

                                _viewModel.SelectedCity = selectedItem.Value;
                                _viewModel.SelectedDistrict = Guid.Empty;
                                if (!_viewModel.IsBusy)
                                {
                                    await _viewModel.Run<bool>(_viewModel.UpdateGeneralInfo());
                                }
                            }
                            // The city error is cleared whenever a value is present, even if it is
                            // the same city.
                            lbl_CityError.IsVisible = false;
                            picker_City.PickerIsNotValid = false;
                        }
                    };

                    picker_District.PropertyChanged += async (sender, e) =>
                    {
                        if ((sender as CustomPicker).GetPickerValue != null)
                        {
                            var selectedItem = (sender as CustomPicker).GetPickerValue as Models.PickerItemModel<Guid>;
                            // The same guard as for the city prevents a save when a property
                            // change repeats the current district.
                            if (_viewModel.SelectedDistrict != selectedItem.Value)
                            {
                                _viewModel.SelectedDistrict = selectedItem.Value;
                                if (!_viewModel.IsBusy)
                                {
                                    await _viewModel.Run<bool>(_viewModel.UpdateGeneralInfo());
                                }
                            }
                            lbl_DistrictError.IsVisible = false;
                            picker_District.PickerIsNotValid = false;
                        }
                    };

                    await _viewModel.Run<bool>(_viewModel.GetApplicantCV());
                    // A non-empty AnnotationId after GetApplicantCV means a CV exists to render.
                    if (_viewModel.AnnotationId != Guid.Empty)
                    {
                        FillDocument();
                    }

                    // GetApplicantHandicapped and FillHandicappedReasons are skipped while the
                    // view model is busy, but the section is still shown and the add frame
                    // enabled.
                    if (IsDisabledJob || _viewModel.ApplicantBasicProfileInfos.Handicapped)
                    {
                        stack_OtherInformation.IsVisible = true;
                        stack_DisabledInformation.IsVisible = true;
                        if (!_viewModel.IsBusy)
                        {
                            await _viewModel.GetApplicantHandicapped();

                            FillHandicappedReasons();
                        }
                        frame_AddDisabled.IsVisible = true;
                        control_HandicappedPercent.IsEnabled = true;
                    }

                    if (!IsCVReadOnly)
                    {
                        picker_CountryCode.IsEnabled = true;
                        picker_City.IsEnabled = true;
                        picker_District.IsEnabled = true;
                        entry_MobilePhone.IsEnabled = true;
                        // Upload frames appear only for an empty container. A photo or document
                        // already added there keeps its frame hidden.
                        if (stack_ProfilePhoto.Children.Count == 0)
                        {
                            frame_UploadProfileImage.IsVisible = true;
                        }
                        if (stack_Document.Children.Count == 0)
                        {
                            frame_UploadCVDocument.IsVisible = true;
                        }

                        if (_viewModel.ApplicantBasicProfileInfos.Gender == 50178)
                        {
                            if (stack_MilitaryStatusInner.Children.Count == 0)
                            {
                                frame_UpdateMilitaryStatus.IsVisible = true;
                            }
                        }

                        if (_viewModel.ApplicantBasicProfileInfos.Handicapped)
                        {
                            frame_AddDisabled.IsVisible = true;
                            control_HandicappedPercent.IsEnabled = true;
                        }
                    }
                });
            });
        }

        private async void FillApplicantGeneralInfo()
        {
            // The length rule matches the picker handler: 10 digits for "+90", 50 otherwise.
            entry_MobilePhone.MaxLength = _viewModel.ApplicantBasicProfileInfos.PhoneCode == "+90" ? 10 : 50;

            _viewModel.EmailText = _viewModel.ApplicantBasicProfileInfos.Email;
            if (!string.IsNullOrEmpty(_viewModel.ApplicantBasicProfileInfos.PhoneCode))
            {
                // The stored phone code is matched by its display text. Without a stored code, the
                // first country code is selected. In both cases the view model value is set along
                // with the picker selection.
                var phoneCodeFound = _viewModel.CountryCodes.FirstOrDefault(z => (z as Models.PickerItemModel<Guid>).Text.Equals(_viewModel.ApplicantBasicProfileInfos.PhoneCode));
                if (phoneCodeFound != null)
                {
                    _viewModel.SelectedCountryCode = (phoneCodeFound as Models.PickerItemModel<Guid>).Value;
                    picker_CountryCode.SetSelectedItem = phoneCodeFound as Models.PickerItemModel<Guid>;
                }
            }
            else
            {
                var phoneCodeFound = _viewModel.CountryCodes.FirstOrDefault();
                if (phoneCodeFound != null)
                {
                    _viewModel.SelectedCountryCode = (phoneCodeFound as Models.PickerItemModel<Guid>).Value;
                    picker_CountryCode.SetSelectedItem = phoneCodeFound as Models.PickerItemModel<Guid>;
                }
            }
            _viewModel.MobilePhoneText = _viewModel.ApplicantBasicProfileInfos.MobilePhone;
            // The error appears only for an empty phone when ShowControlError is set.
            if (string.IsNullOrEmpty(_viewModel.MobilePhoneText) && ShowControlError)
                lbl_MobilePhoneError.IsVisible = true;

            if (_viewModel.ApplicantBasicProfileInfos.City != null)
            {
                // SelectedCity is set before the picker selection, so the city handler's
                // comparison matches and no district reload or save follows.
                _viewModel.SelectedCity = _viewModel.ApplicantBasicProfileInfos.City.Id;

                picker_City.SetSelectedItem = _viewModel.Cities.FirstOrDefault(z => (z as Models.PickerItemModel<Guid>).Value == _viewModel.SelectedCity);

                if (_viewModel.ApplicantBasicProfileInfos.District != null)
                {
                    _viewModel.SelectedDistrict = _viewModel.ApplicantBasicProfileInfos.District.Id;
                    picker_District.PickerSource = _viewModel.Districts;
                    picker_District.SetSelectedItem = _viewModel.Districts.FirstOrDefault(z => (z as Models.PickerItemModel<Guid>).Value == _viewModel.SelectedDistrict);
                }
                else
                {
                    // Guid.Empty is set rather than null. With a city but no district,
                    // SelectedDistrict has a value, so the district error below stays hidden.
                    _viewModel.SelectedDistrict = Guid.Empty;
                }
            }
            else if (ShowControlError)
                lbl_CityError.IsVisible = true;

            // The district error shows only when SelectedDistrict has no value, which can happen
            // only when no city was stored, and only if ShowControlError is set.
            if (!_viewModel.SelectedDistrict.HasValue && ShowControlError)
                lbl_DistrictError.IsVisible = true;

            // The military section is shown only for this Gender value. The status is rendered
            // only when its text is non-empty, and it then replaces the update frame.
            if (_viewModel.ApplicantBasicProfileInfos.Gender == 50178)
            {
                stack_OtherInformation.IsVisible = true;
                if (_viewModel.ApplicantMilitaryStatus != null && !string.IsNullOrEmpty(_viewModel.ApplicantMilitaryStatus.MilitaryStatusText))
                {
                    frame_UpdateMilitaryStatus.IsVisible = false;
                    stack_MilitaryStatusInner.IsVisible = true;
                    stack_MilitaryStatusInner.Children.Add(GenerateMilitaryStatus());
                }
            }
            else
            {
                stack_MilitaryStatus.IsVisible = false;
                stack_OtherInformation.IsVisible = false;
            }
        }
    }
}
