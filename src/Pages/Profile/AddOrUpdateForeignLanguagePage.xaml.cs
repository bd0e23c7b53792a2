/*
 * A modal Xamarin.Forms page adds, updates or deletes one foreign-language entry of an applicant
 * profile, with an optional certificate section (certification, expiry year, score). The
 * constructor wires tap gestures on stack layouts for close, cancel, add, update, delete and the
 * certificate checkbox, and fills the level picker. On first appearance BuildUI attaches change
 * handlers that copy picker and entry values into the shared view model and clear error markers.
 * It then switches between the create and update layouts; in update mode it loads the saved entry
 * and pushes its values into the pickers. RequiredControl gates add and update, and every path
 * that closes the page sends the "IsPagePopuped" message before popping the modal. Callers must
 * set IsCreatePage and ApplicantLanguageInfoId before the page first appears, because BuildUI
 * reads them only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Models;
using ApplicantApp.Resources;
using ApplicantApp.ViewModels.Profile;
using Xamarin.Forms;

namespace ApplicantApp.Pages.Profile
{
    public partial class AddOrUpdateForeignLanguagePage : ContentPage
    {
        /// <summary>
        /// Serves as the BindingContext and holds every selection, loaded list and busy flag the
        /// page reads. It lives as long as the page, so IsLoaded keeps BuildUI from running again
        /// when the modal reappears.
        /// </summary>
        private readonly AddOrUpdateForeignLanguagePageViewModel _viewModel = new AddOrUpdateForeignLanguagePageViewModel();
        private bool _isCreatePage;
        private Guid _applicantLanguageInfoId;

        public AddOrUpdateForeignLanguagePage()
        {
            InitializeComponent();
            BindingContext = _viewModel;

            TapGestureRecognizer closeTap = new TapGestureRecognizer();
            // Close and cancel behave the same way: notify subscribers, then pop the modal without
            // awaiting it.
            closeTap.Tapped += (sender, e) =>
           {
               MessagingCenter.Send<AddOrUpdateForeignLanguagePage>(this, "IsPagePopuped");
               Navigation.PopModalAsync();
           };
            stack_Close.GestureRecognizers.Add(closeTap);

            TapGestureRecognizer cancelTap = new TapGestureRecognizer();
            cancelTap.Tapped += (sender, e) =>
           {
               MessagingCenter.Send<AddOrUpdateForeignLanguagePage>(this, "IsPagePopuped");
               Navigation.PopModalAsync();
           };
            stack_Cancel.GestureRecognizers.Add(cancelTap);

            TapGestureRecognizer addtap = new TapGestureRecognizer();
            // RequiredControl runs before the IsBusy check, so error markers refresh even while a
            // request is running. IsBusy stops a second tap from starting another request. The
            // page closes only when Run yields true; otherwise the modal stays open with the
            // user's input intact.
            addtap.Tapped += async (sender, e) =>
            {
                if (RequiredControl() && !_viewModel.IsBusy)
                {
                    if (await this._viewModel.Run(_viewModel.AddLanguage()))
                    {
                        MessagingCenter.Send<AddOrUpdateForeignLanguagePage>(this, "IsPagePopuped");
                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Add.GestureRecognizers.Add(addtap);

            TapGestureRecognizer updateTap = new TapGestureRecognizer();
            updateTap.Tapped += async (sender, e) =>
            {
                if (RequiredControl() && !_viewModel.IsBusy)
                {
                    if (await this._viewModel.Run(_viewModel.UpdateLanguage()))
                    {
                        MessagingCenter.Send<AddOrUpdateForeignLanguagePage>(this, "IsPagePopuped");
                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Update.GestureRecognizers.Add(updateTap);

            TapGestureRecognizer deleteTap = new TapGestureRecognizer();
            // Delete skips RequiredControl, so it proceeds even when the fields are empty, as long
            // as nothing else is running.
            deleteTap.Tapped += async (sender, e) =>
            {
                if (!_viewModel.IsBusy)
                {
                    if (await this._viewModel.Run(_viewModel.DeleteLanguage()))
                    {
                        MessagingCenter.Send<AddOrUpdateForeignLanguagePage>(this, "IsPagePopuped");
                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Delete.GestureRecognizers.Add(deleteTap);

            //IWantDocument
            TapGestureRecognizer iWantDocumentTap = new TapGestureRecognizer();
            // Toggles the certificate checkbox; see ClearCertificate for how the flag, icon and
            // fields change together.
            iWantDocumentTap.Tapped += (s, e) =>
            {
                ClearCertificate();
            };
            stack_IWantForeignLangugeDocument.GestureRecognizers.Add(iWantDocumentTap);

            // Four levels in a fixed order, built synchronously so the picker has items before
            // BuildUI runs. In update mode, GetAndSetLanguageDetail looks up the selection in
            // _viewModel.LanguageLevels, not in this local list.
            List<IPicker> languageLevels = new List<IPicker>();
            languageLevels.Add(new PickerItemModel<LanguageLevels>() { Text = AppResources.Beginner, Value = LanguageLevels.Beginner });
            languageLevels.Add(new PickerItemModel<LanguageLevels>() { Text = AppResources.Intermediate, Value = LanguageLevels.Intermediate });
            languageLevels.Add(new PickerItemModel<LanguageLevels>() { Text = AppResources.Good, Value = LanguageLevels.Good });
            languageLevels.Add(new PickerItemModel<LanguageLevels>() { Text = AppResources.Advanced, Value = LanguageLevels.Advanced });
            picker_LanguageLevel.PickerSource = languageLevels;
        }

        /// <summary>
        /// The async void override lets the UI build run without blocking appearance. BuildUI's
        /// Task.Run only posts work to the main thread, so IsLoaded becomes true once the work is
        /// queued, possibly before the handlers and layout switch have run.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!_viewModel.IsLoaded)
            {
                await BuildUI();
                _viewModel.IsLoaded = true;
            }
        }


        /// <summary>
        /// The setter raises a change notification only when the value actually changes. BuildUI
        /// reads this value once, on first appearance, to pick the create or update layout.
        /// </summary>
        public bool IsCreatePage
        {
            get { return _isCreatePage; }
            set
            {
                if (_isCreatePage == value)
                    return;
                _isCreatePage = value;
                OnPropertyChanged(nameof(IsCreatePage));
            }
        }

        /// <summary>
        /// In update mode, BuildUI copies this id into the view model, and GetAndSetLanguageDetail
        /// uses it to load the entry.
        /// </summary>
        public Guid ApplicantLanguageInfoId
        {
            get { return _applicantLanguageInfoId; }
            set
            {
                if (_applicantLanguageInfoId == value)
                    return;
                _applicantLanguageInfoId = value;
                OnPropertyChanged(nameof(ApplicantLanguageInfoId));
            }
        }

        /// <summary>
        /// The icon is chosen from the flag's value before the flip. If the flag was false, the
        /// icon turns red, the flag becomes true and the document section shows. If it was true,
        /// the icon turns gray and the flag becomes false; the certificate values are then cleared
        /// so no stale certificate data stays in the view model.
        /// </summary>
        private void ClearCertificate()
        {
            if (_viewModel.HasLanguageCertificate)
            {
                img_IWantForeignLangugeDocument.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_checkbox_gray.svg");
            }
            else
            {
                img_IWantForeignLangugeDocument.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_checkbox_red.svg");
            }
            _viewModel.HasLanguageCertificate = !_viewModel.HasLanguageCertificate;

            if (_viewModel.HasLanguageCertificate)
            {
                stack_Document.IsVisible = true;
            }
            else
            {
                _viewModel.SelectedCertification = null;
                _viewModel.SelectedExpireYear = null;
                _viewModel.ScoreText = null;
                // Resets both pickers to an item with an empty value and fixed text, so their
                // display matches the nulled view model fields.
                picker_LanguageCertification.SetSelectedItem = new PickerItemModel<Guid> { Value = Guid.Empty, Text = "Seç" };
                picker_ExpireYear.SetSelectedItem = new PickerItemModel<int> { Value = 0, Text = "Seç" };
                stack_Document.IsVisible = false;
            }
        }







        private async Task BuildUI()
        {
            // Task.Run posts the work from a pool thread, and BeginInvokeOnMainThread brings it
            // back to the UI thread, where handlers and control properties must be touched.
            await Task.Run(() =>
            {

                Device.BeginInvokeOnMainThread(async () =>
                {
                    //Foreign Language
                    picker_ForeignLanguage.PropertyChanged += (sender, e) =>
                  {
                      var selectedItem = (sender as FormControls.CustomPicker).GetPickerValue as PickerItemModel<Guid>;

                      if (selectedItem != null)
                      {
                          _viewModel.SelectedLanguage = selectedItem.Value;
                          // The certificate section is offered only when the chosen language's
                          // entry in OriginalLanguages has Code "E". For any other language, the
                          // checkbox is hidden, the flag goes false and all certificate fields and
                          // pickers are reset.
                          if (_viewModel.OriginalLanguages.Any(z => z.Id.Equals(selectedItem.Value) && z.Code != null && z.Code.Equals("E")))
                          {
                              stack_IWantForeignLangugeDocument.IsVisible = true;
                              // Switching between matching languages keeps the current checkbox
                              // state; only the section's visibility follows it.
                              if (_viewModel.HasLanguageCertificate)
                              {
                                  stack_Document.IsVisible = true;
                              }
                              else
                              {
                                  stack_Document.IsVisible = false;
                              }
                          }
                          else
                          {
                              stack_IWantForeignLangugeDocument.IsVisible = false;
                              stack_Document.IsVisible = false;
                              img_IWantForeignLangugeDocument.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_checkbox_gray.svg");
                              _viewModel.HasLanguageCertificate = false;
                              _viewModel.SelectedCertification = null;
                              _viewModel.SelectedExpireYear = null;
                              _viewModel.ScoreText = null;
                              picker_LanguageCertification.SetSelectedItem = new PickerItemModel<Guid> { Value = Guid.Empty, Text = "Seç" };
                              picker_ExpireYear.SetSelectedItem = new PickerItemModel<int> { Value = 0, Text = "Seç" };
                              stack_Document.IsVisible = false;
                          }
                          // A valid selection clears the error that RequiredControl may have shown
                          // for this picker.
                          lbl_ForeignLanguageError.IsVisible = false;
                          picker_ForeignLanguage.PickerIsNotValid = false;
                      }
                  };

                    //Language Level Picker
                    picker_LanguageLevel.PropertyChanged += (sender, e) =>
                  {
                      // Same pattern as the language picker: store the enum value and clear this
                      // picker's error marker.
                      var selectedItem = (sender as FormControls.CustomPicker).GetPickerValue as PickerItemModel<LanguageLevels>;
                      if (selectedItem != null)
                      {
                          _viewModel.SelectedLanguageLevel = selectedItem.Value;
                          lbl_LanguageLevelError.IsVisible = false;
                          picker_LanguageLevel.PickerIsNotValid = false;
                      }
                  };

                    //Certification Picker
                    picker_LanguageCertification.PropertyChanged += (sender, e) =>
                    {
                        var selectedItem = (sender as FormControls.CustomPicker).GetPickerValue as PickerItemModel<Guid>;
                        if (selectedItem != null)
                        {
                            _viewModel.SelectedCertification = selectedItem.Value;
                            lbl_DocumentError.IsVisible = false;
                            picker_LanguageCertification.PickerIsNotValid = false;
                        }
                    };

                    //ExpireYear Picker
                    picker_ExpireYear.PropertyChanged += (sender, e) =>
                    {
                        var selectedItem = (sender as FormControls.CustomPicker).GetPickerValue as PickerItemModel<int>;
                        if (selectedItem != null)
                        {
                            _viewModel.SelectedExpireYear = selectedItem.Value;
                            lbl_ExpireYearError.IsVisible = false;
                            picker_ExpireYear.PickerIsNotValid = false;
                        }
                    };

                    //Score
                    entry_ScoreText.TextChanged += (sender, e) =>
                    {
                        // Errors are cleared only when text is present. Emptying the field shows
                        // no error until the next RequiredControl run.
                        if (!string.IsNullOrEmpty((sender as Controls.BorderlessEntry).Text))
                        {
                            lbl_ScoreError.IsVisible = false;
                            frame_Score.BorderColor = Color.Transparent;
                        }
                    };

                    //Control For Create or Update

                    if (IsCreatePage)
                    {
                        lbl_pageTitle.Text = AppResources.AddForeignLanguage;
                        stack_Cancel.IsVisible = true;
                        stack_Add.IsVisible = true;

                        stack_Delete.IsVisible = false;
                        stack_Update.IsVisible = false;
                    }
                    else
                    {
                        lbl_pageTitle.Text = AppResources.UpdateForeignLanguage;
                        // The id is copied into the view model before loading, so view model
                        // operations run against this entry.
                        _viewModel.ApplicantLanguageInfoId = ApplicantLanguageInfoId;
                        // Awaited inside the main-thread lambda, so the buttons switch only after
                        // the detail has been applied to the pickers.
                        await GetAndSetLanguageDetail();

                        stack_Delete.IsVisible = true;
                        stack_Update.IsVisible = true;

                        stack_Cancel.IsVisible = false;
                        stack_Add.IsVisible = false;
                    }
                });
            });
        }
        /// <summary>
        /// Loads nothing if another operation is running. After RunSafe completes, this reads
        /// LanguageDetail and sets each view model field, then selects the matching picker item.
        /// FirstOrDefault yields null when no item in the view model list has that value.
        /// </summary>
        private async Task GetAndSetLanguageDetail()
        {
            if (!_viewModel.IsBusy)
            {
                await _viewModel.RunSafe(_viewModel.GetLanguage(ApplicantLanguageInfoId));

                _viewModel.ApplicantLanguageInfoId = _viewModel.LanguageDetail.ApplicantLanguageDetailItemModel.Id;
                _viewModel.SelectedLanguage = _viewModel.LanguageDetail.ApplicantLanguageDetailItemModel.Language.Id;
                picker_ForeignLanguage.SetSelectedItem = _viewModel.Languages.FirstOrDefault(z => ((z as PickerItemModel<Guid>).Value == (_viewModel.SelectedLanguage)));

                // GeneralLevel is nullable; .Value is read directly and cast to the LanguageLevels
                // enum.
                _viewModel.SelectedLanguageLevel = (Constants.LanguageLevels)_viewModel.LanguageDetail.ApplicantLanguageDetailItemModel.GeneralLevel.Value;
                picker_LanguageLevel.SetSelectedItem = _viewModel.LanguageLevels.FirstOrDefault(z => (z as PickerItemModel<LanguageLevels>).Value == (_viewModel.SelectedLanguageLevel));

                // A null IsAvaliableDocument counts as no certificate. The icon here follows the
                // same convention as ClearCertificate: red for checked, gray for unchecked.
                _viewModel.HasLanguageCertificate = _viewModel.LanguageDetail.ApplicantLanguageDetailItemModel.IsAvaliableDocument.GetValueOrDefault();
                if (_viewModel.HasLanguageCertificate)
                {
                    img_IWantForeignLangugeDocument.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_checkbox_red.svg");
                    stack_Document.IsVisible = true;
                }
                else
                {
                    img_IWantForeignLangugeDocument.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_checkbox_gray.svg");
                    stack_Document.IsVisible = false;
                }

                // Certification, evaluation date and score are each applied only when present.
                // Absent ones leave the view model and picker values untouched.
                if (_viewModel.LanguageDetail.ApplicantLanguageDetailItemModel.Certification != null)
                {
                    _viewModel.SelectedCertification = _viewModel.LanguageDetail.ApplicantLanguageDetailItemModel.Certification.Id;
                    picker_LanguageCertification.SetSelectedItem = _viewModel.LanguageCertifications.FirstOrDefault(z => (z as PickerItemModel<Guid>).Value == (_viewModel.SelectedCertification));
                }

                if (_viewModel.LanguageDetail.ApplicantLanguageDetailItemModel.EvaluationDate.HasValue)
                {
                    // Only the year of EvaluationDate is kept, matched against the integer items
                    // in ExpireYears.
                    _viewModel.SelectedExpireYear = _viewModel.LanguageDetail.ApplicantLanguageDetailItemModel.EvaluationDate.Value.Year;
                    picker_ExpireYear.SetSelectedItem = _viewModel.ExpireYears.FirstOrDefault(z => (z as PickerItemModel<int>).Value == (_viewModel.SelectedExpireYear));
                }

                if (_viewModel.LanguageDetail.ApplicantLanguageDetailItemModel.Score.HasValue)
                {
                    // "0.##" gives at most two decimals and drops trailing zeros: 85.50 becomes
                    // "85.5" and 7 becomes "7". It uses the current culture's separator, the same
                    // culture decimal.TryParse in RequiredControl uses.
                    _viewModel.ScoreText = _viewModel.LanguageDetail.ApplicantLanguageDetailItemModel.Score.Value.ToString("0.##");
                }
            }
        }
        /// <summary>
        /// Here result means "an error was found". Every check runs, so all invalid fields show
        /// their markers at once; the method returns true only when nothing failed.
        /// </summary>
        private bool RequiredControl()
        {
            var result = false;
            //Required

            if (!_viewModel.SelectedLanguage.HasValue)
            {
                picker_ForeignLanguage.PickerIsNotValid = true;
                lbl_ForeignLanguageError.Text = "Bu alanı doldurmalısın.";
                lbl_ForeignLanguageError.IsVisible = true;
                result = true;
            }
            else
            {
                picker_ForeignLanguage.PickerIsNotValid = false;
                lbl_ForeignLanguageError.Text = string.Empty;
                lbl_ForeignLanguageError.IsVisible = false;
            }

            if (!_viewModel.SelectedLanguageLevel.HasValue)
            {
                picker_LanguageLevel.PickerIsNotValid = true;
                lbl_LanguageLevelError.Text = "Bu alanı doldurmalısın.";
                lbl_LanguageLevelError.IsVisible = true;
                result = true;
            }
            else
            {
                picker_LanguageLevel.PickerIsNotValid = false;
                lbl_LanguageLevelError.Text = string.Empty;
                lbl_LanguageLevelError.IsVisible = false;
            }

            // Certification, expiry year and score are required only when the certificate checkbox
            // is on.
            if (_viewModel.HasLanguageCertificate)
            {
                if (!_viewModel.SelectedCertification.HasValue)
                {
                    picker_LanguageCertification.PickerIsNotValid = true;
                    lbl_DocumentError.Text = "Bu alanı doldurmalısın.";
                    lbl_DocumentError.IsVisible = true;
                    result = true;
                }
                else
                {
                    picker_LanguageCertification.PickerIsNotValid = false;
                    lbl_DocumentError.Text = string.Empty;
                    lbl_DocumentError.IsVisible = false;
                }

                if (!_viewModel.SelectedExpireYear.HasValue)
                {
                    picker_ExpireYear.PickerIsNotValid = true;
                    lbl_ExpireYearError.Text = "Bu alanı doldurmalısın.";
                    lbl_ExpireYearError.IsVisible = true;
                    result = true;
                }
                else
                {
                    picker_ExpireYear.PickerIsNotValid = false;
                    lbl_ExpireYearError.Text = string.Empty;
                    lbl_ExpireYearError.IsVisible = false;
                }

                if (string.IsNullOrEmpty(_viewModel.ScoreText))
                {
                    frame_Score.BorderColor = Statics.WelvetoRed;
                    lbl_ScoreError.Text = "Bu alanı doldurmalısın.";
                    lbl_ScoreError.IsVisible = true;
                    result = true;
                }
                else
                {
                    frame_Score.BorderColor = Color.Transparent;
                    lbl_ScoreError.Text = string.Empty;
                    lbl_ScoreError.IsVisible = false;
                }

                // This check runs after the empty check and overwrites its markers. Empty text
                // fails to parse, leaving 0, so the invalid-value message replaces the required
                // message. "abc" and "0" also give 0 and are rejected. "85.5" parses to 85.5, and
                // the markers are cleared.
                decimal tempScore = 0.0M;
                decimal.TryParse(_viewModel.ScoreText, out tempScore);
                if (tempScore == 0.0M)
                {
                    frame_Score.BorderColor = Statics.WelvetoRed;
                    lbl_ScoreError.Text = "Geçersiz değer.";
                    lbl_ScoreError.IsVisible = true;
                    result = true;
                }
                else
                {
                    frame_Score.BorderColor = Color.Transparent;
                    lbl_ScoreError.Text = string.Empty;
                    lbl_ScoreError.IsVisible = false;
                }
            }

            // Inverted so that callers get true when all checks pass.
            return !result;
        }
    }
}
