/*
 * Fills and validates an education-entry form on a profile page, keeping the shared view model and
 * the on-screen controls in step. GetAndSetEducationDetail loads one record by EducationId and
 * copies each field that is present into a view-model selection and its matching picker, label or
 * image. RequiredControl reads those same view-model selections back, shows or clears an error for
 * each required field, and scrolls to the first one that fails. ClearPage resets most selections,
 * placeholder texts and error states. Because all three methods work through the view model, a
 * selection set by loading or by the user is exactly what validation later checks.
 */
using ApplicantApp.Constants;
using ApplicantApp.FormControls;
using ApplicantApp.Models;
using ApplicantApp.Resources;
using ApplicantApp.ViewModels.Profile;
using FFImageLoading.Svg.Forms;
using Plugin.Connectivity;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
    public partial class AddOrUpdateEducationPage : ContentPage
    {
        /// <summary>
        /// Raises a property-changed notification only when the value really changes. Assigning the
        /// current value returns early, so bindings are not refreshed for nothing.
        /// </summary>
        public bool IsCreatePage
        {
            get => etm;
            set
            {
                if (etm == value) return;
                etm = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Identifier passed to GetEducation when the detail is loaded. It uses the same equality
        /// guard before notifying.
        /// </summary>
        public Guid EducationId
        {
            get => etn;
            set
            {
                if (etn == value) return;
                etn = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Follows the same pattern: it stores the value and notifies only on an actual change.
        /// </summary>
        public bool IsFromEvaluationPage
        {
            get => eto;
            set
            {
                if (eto == value) return;
                eto = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Does nothing while the view model is busy, so a second call during a running load is
        /// ignored. After the fetch, each field of the detail is applied only when it is present,
        /// and absent fields leave the current selection untouched. Education level is applied
        /// first because the school branches below read SelectedEducationLevel.
        /// </summary>
        private async Task GetAndSetEducationDetail()
        {
            if (!_viewModel.IsBusy)
            {
                // RunSafe wraps the fetch. EducationDetail is read straight afterwards, so
                // everything below depends on GetEducation having filled it.
                await _viewModel.RunSafe(_viewModel.GetEducation(EducationId));
                if (_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.EducationLevel != null)
                {
                    // Casts the stored number to the level enum, then refreshes the
                    // level-dependent layout and requirements before any school fields are set.
                    _viewModel.SelectedEducationLevel = (EducationLevels)_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.EducationLevel.Value;
                    SetEducationLevelVisiualization();
                    SetRequirementsForEducationLevel();
                }
                if (_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.EducationType != null)
                {
                    _viewModel.SelectedEducationType = (EducationTypes)_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.EducationType.Value;
                    // Matches the picker item by its Value among EducationTypes. If no item
                    // matches, FirstOrDefault gives null as the selected item.
                    picker_EducationType.SetSelectedItem = _viewModel.EducationTypes.FirstOrDefault(z => ((PickerItemModel<EducationTypes>)z).Value == _viewModel.SelectedEducationType);
                }
                // School precedence is catalogue university first, then a free-text other school,
                // then the high-school name. The first two apply only when a non-high-school level
                // is set. Example: if the level is Highschool and University is also present, both
                // early branches are skipped and HighSchoolName fills SchoolText.
                if (_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.University != null
                    && _viewModel.SelectedEducationLevel.HasValue
                    && _viewModel.SelectedEducationLevel.Value != EducationLevels.Highschool)
                {
                    // A catalogue school keeps its university id as Value, and the display text
                    // and text both take the university name.
                    _viewModel.SelectedSchool = new LookupItemModel() { DisplayText = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.University.Value, Text = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.University.Value, Value = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.University.Id, IconType = "ic_checkbox_gray.svg" };
                    lbl_SelectedSchool.Text = _viewModel.SelectedSchool.DisplayText;
                }
                else if (!string.IsNullOrEmpty(_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.OtherSchoolName)
                    && _viewModel.SelectedEducationLevel.HasValue
                    && _viewModel.SelectedEducationLevel.Value != EducationLevels.Highschool)
                {
                    // A free-text school has no Value, which separates it from a catalogue entry.
                    _viewModel.SelectedSchool = new LookupItemModel() { DisplayText = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.OtherSchoolName, Text = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.OtherSchoolName, IconType = "ic_checkbox_gray.svg" };
                    lbl_SelectedSchool.Text = _viewModel.SelectedSchool.DisplayText;
                }
                else if (!string.IsNullOrEmpty(_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.HighSchoolName))
                {
                    // SchoolText is written only for the Highschool level. With no level, or any
                    // other level, the name is ignored.
                    if (_viewModel.SelectedEducationLevel == EducationLevels.Highschool)
                        _viewModel.SchoolText = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.HighSchoolName;
                }
                if (_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.Country != null)
                {
                    // Stores the country id before any lookup, and loads the country list first if
                    // it has not been loaded yet, so the picker can be matched.
                    _viewModel.SelectedCountry = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.Country.Id;
                    if (_viewModel.Countries == null)
                    {
                        await _viewModel.GetCountries();
                    }
                    // Sets the picker only when a matching item exists. SelectedCountry stays set
                    // even if no item matches.
                    if (_viewModel.Countries.FirstOrDefault(z => ((PickerItemModel<Guid>)z).Value == _viewModel.SelectedCountry) != null)
                        picker_Country.SetSelectedItem = _viewModel.Countries.FirstOrDefault(z => ((PickerItemModel<Guid>)z).Value == _viewModel.SelectedCountry);

                }
                // Division uses the same precedence as school: the catalogue section before the
                // free-text section name.
                if (_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.UniversitySection != null)
                {
                    _viewModel.SelectedSchoolDivision = new LookupItemModel() { DisplayText = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.UniversitySection.Value, Text = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.UniversitySection.Value, Value = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.UniversitySection.Id, IconType = "ic_checkbox_gray.svg" };
                    lbl_SelectedSchoolDivision.Text = _viewModel.SelectedSchoolDivision.DisplayText;
                }
                else if (!string.IsNullOrEmpty(_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.OtherEducationSectionName))
                {
                    _viewModel.SelectedSchoolDivision = new LookupItemModel() { DisplayText = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.OtherEducationSectionName, Text = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.OtherEducationSectionName, IconType = "ic_checkbox_gray.svg" };
                    lbl_SelectedSchoolDivision.Text = _viewModel.SelectedSchoolDivision.DisplayText;
                }

                if (_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.EducationStatus != null)
                {
                    _viewModel.SelectedEducationStatus = (EducationStatus)_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.EducationStatus.Value;
                    SetEducationStatusVisiualization();
                    // The KeepGoing status relabels the end date as an estimate. Abondanment hides
                    // the end-date block, which matches RequiredControl skipping the end-date
                    // check for that status.
                    if (_viewModel.SelectedEducationStatus == EducationStatus.KeepGoing)
                        lbl_EndDateInfo.Text = AppResources.EstimatedEndDate;
                    else
                        lbl_EndDateInfo.Text = AppResources.EndDate;
                    if (_viewModel.SelectedEducationStatus == EducationStatus.Abondanment)
                        stack_EndDate.IsVisible = false;
                    else
                        stack_EndDate.IsVisible = true;
                }
                if (_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.EndDate != null)
                {
                    // Year and month are stored and matched separately. Example: an end date in
                    // June 2019 selects the year item whose Value is 2019 and the month item whose
                    // Value is 6.
                    _viewModel.SelectedEndDateYear = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.EndDate.Value.Year;
                    picker_EndYear.SetSelectedItem = _viewModel.EndDateYears.FirstOrDefault(z => ((PickerItemModel<int>)z).Value == _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.EndDate.Value.Year);
                    _viewModel.SelectedEndDateMonth = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.EndDate.Value.Month;
                    picker_EndMonth.SetSelectedItem = _viewModel.EndDateMonths.FirstOrDefault(z => ((PickerItemModel<int>)z).Value == _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.EndDate.Value.Month);
                }
                // Only a true flag is copied. A false flag leaves the current
                // HaveEducationChangeProgram value as it is.
                if (_viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.IsExchangeStudent)
                {
                    _viewModel.HaveEducationChangeProgram = _viewModel.EducationDetail.ApplicantEducationInfoDetailItemModel.IsExchangeStudent;
                    if (_viewModel.HaveEducationChangeProgram)
                        img_HaveEducationChangeProgram.Source = SvgImageSource.FromFile($"ic_checkbox_red.svg");
                    else
                        img_HaveEducationChangeProgram.Source = SvgImageSource.FromFile($"ic_checkbox_gray.svg");
                }
            }
        }
        /// <summary>
        /// Returns true when every required field is valid. Each check both sets and clears its own
        /// error, so calling it again after the user corrects a field removes stale messages. The
        /// thereIsNotValidResult flag also works as an "already scrolled" marker, so only the first
        /// failing field triggers a scroll. A missing education level sets the flag without
        /// scrolling, so later failures then do not scroll either.
        /// </summary>
        private bool RequiredControl()
        {
            bool thereIsNotValidResult = false;

            if (_viewModel.SelectedEducationLevel == null)
            {
                lbl_EducationLevelError.Text = "Bu alanı doldurmalısın.";
                lbl_EducationLevelError.IsVisible = true;
                thereIsNotValidResult = true;
            }
            else
            {
                lbl_EducationLevelError.Text = string.Empty;
                lbl_EducationLevelError.IsVisible = false;
            }

            // Education type is required only while its section is visible. A hidden section
            // counts as valid, and its error is cleared.
            if (!_viewModel.SelectedEducationType.HasValue
                && stack_EducationType.IsVisible == true)
            {
                picker_EducationType.PickerIsNotValid = true;
                lbl_EducationTypeError.Text = "Bu alanı doldurmalısın.";
                lbl_EducationTypeError.IsVisible = true;

                // The scroll is started and not awaited, so validation goes on at once and the
                // method stays synchronous.
                if (!thereIsNotValidResult)
                    scrool_Body.ScrollToAsync(lbl_EducationTypeInfo, ScrollToPosition.Start, true);
                thereIsNotValidResult = true;
            }
            else
            {
                picker_EducationType.PickerIsNotValid = false;
                lbl_EducationTypeError.Text = string.Empty;
                lbl_EducationTypeError.IsVisible = false;
            }

            // Checks only whether a country id is present, not whether the country list holds a
            // matching item.
            if (!_viewModel.SelectedCountry.HasValue)
            {
                lbl_CountryError.Text = "Bu alanı doldurmalısın.";
                lbl_CountryError.IsVisible = true;
                picker_Country.PickerIsNotValid = true;
                if (!thereIsNotValidResult)
                    scrool_Body.ScrollToAsync(lbl_CountryInfo, ScrollToPosition.Start, true);
                thereIsNotValidResult = true;
            }
            else
            {
                picker_Country.PickerIsNotValid = false;
                lbl_CountryError.Text = string.Empty;
                lbl_CountryError.IsVisible = false;
            }
            // The status check scrolls to the status label. Its result also decides whether the
            // end-date check below runs at all.
            if (!_viewModel.SelectedEducationStatus.HasValue)
            {
                lbl_EducationStatusError.Text = "Bu alanı doldurmalısın.";
                lbl_EducationStatusError.IsVisible = true;
                if (!thereIsNotValidResult)
                    scrool_Body.ScrollToAsync(lbl_EducationStatusInfo, ScrollToPosition.Start, true);
                thereIsNotValidResult = true;
            }
            else
            {
                lbl_EducationStatusError.Text = string.Empty;
                lbl_EducationStatusError.IsVisible = false;
            }

            #region enddate
            // End date is checked only when a status is set and that status is not Abondanment.
            // With no status, the end-date error state is left unchanged. Example: with KeepGoing,
            // month 5 and no year, only the year picker is marked invalid, but the shared end-date
            // error is shown.
            if (_viewModel.SelectedEducationStatus.HasValue)
            {
                if (_viewModel.SelectedEducationStatus != EducationStatus.Abondanment)
                {
                    if (!_viewModel.SelectedEndDateMonth.HasValue
                    || !_viewModel.SelectedEndDateYear.HasValue)
                    {
                        if (!_viewModel.SelectedEndDateMonth.HasValue)
                        {
                            picker_EndMonth.PickerIsNotValid = true;
                        }
                        if (!_viewModel.SelectedEndDateYear.HasValue)
                        {
                            picker_EndYear.PickerIsNotValid = true;
                        }
                        lbl_EndDateError.Text = "Bu alanı doldurmalısın.";
                        lbl_EndDateError.IsVisible = true;
                        if (!thereIsNotValidResult)
                            scrool_Body.ScrollToAsync(lbl_EndDateInfo, ScrollToPosition.Start, true);
                        thereIsNotValidResult = true;
                    }
                    else
                    {
                        // Both pickers are cleared together once month and year are both present.
                        picker_EndMonth.PickerIsNotValid = false;
                        picker_EndYear.PickerIsNotValid = false;
                        lbl_EndDateError.Text = string.Empty;
                        lbl_EndDateError.IsVisible = false;
                    }
                }
            }

            #endregion
            #region school
            if (_viewModel.SelectedEducationLevel.HasValue)
            {
                // The Highschool path checks the free-text SchoolText against frame_School and
                // then returns early. Lookup school and division are therefore never required for
                // a high-school level. Example: Highschool with a filled SchoolText and all
                // earlier checks passing returns true, even with no division chosen.
                if (_viewModel.SelectedEducationLevel == EducationLevels.Highschool)
                {
                    if (string.IsNullOrEmpty(_viewModel.SchoolText))
                    {
                        frame_School.BorderColor = Statics.WelvetoRed;
                        lbl_SchoolError.IsVisible = true;
                        lbl_SchoolError.Text = "Bu alanı doldurmalısın.";
                        if (!thereIsNotValidResult)
                            scrool_Body.ScrollToAsync(lbl_SchoolInfo, ScrollToPosition.Start, true);
                        thereIsNotValidResult = true;
                    }
                    else
                    {
                        frame_School.BorderColor = Color.Transparent;
                        lbl_SchoolError.IsVisible = false;
                        lbl_SchoolError.Text = string.Empty;
                    }
                    return !thereIsNotValidResult;
                }
            }
            // Reached for non-high-school levels and also when no level is selected. It validates
            // the lookup-based school, which uses its own frame.
            if (_viewModel.SelectedSchool == null)
            {
                frame_LookupSchool.BorderColor = Statics.WelvetoRed;
                lbl_SchoolError.IsVisible = true;
                lbl_SchoolError.Text = "Bu alanı doldurmalısın.";
                if (!thereIsNotValidResult)
                    scrool_Body.ScrollToAsync(lbl_SchoolInfo, ScrollToPosition.Start, true);
                thereIsNotValidResult = true;
            }
            else
            {
                frame_LookupSchool.BorderColor = Color.Transparent;
                lbl_SchoolError.IsVisible = false;
                lbl_SchoolError.Text = string.Empty;
            }
            #endregion
            #region division
            // Division is required on every path that reaches this point.
            if (_viewModel.SelectedSchoolDivision == null)
            {
                frame_LookupDivision.BorderColor = Statics.WelvetoRed;
                lbl_DivisionError.Text = "Bu alanı doldurmalısın.";
                lbl_DivisionError.IsVisible = true;
                if (!thereIsNotValidResult)
                    scrool_Body.ScrollToAsync(lbl_DivisionInfo, ScrollToPosition.Start, true);
                thereIsNotValidResult = true;
            }
            else
            {
                frame_LookupDivision.BorderColor = Color.Transparent;
                lbl_DivisionError.Text = string.Empty;
                lbl_DivisionError.IsVisible = false;
            }
            #endregion
            // The flag records failure, so it is inverted to give a true-means-valid result.
            return !thereIsNotValidResult;
        }
        /// <summary>
        /// Puts the placeholder text back on the pickers and lookups, hides the error labels, and
        /// nulls the view-model selections so the form starts empty. The education-level selection
        /// is not touched; only its error is cleared. The end-date option lists are set to null, so
        /// they must be filled again before anything looks up a month or year in them.
        /// </summary>
        private void ClearPage()
        {


            #region EclucationLevel
            lbl_EducationLevelError.Text = string.Empty;
            lbl_EducationLevelError.IsVisible = false;
            #endregion
            #region educationType
            picker_EducationType.ItemText = "Seç";
            lbl_EducationTypeError.Text = string.Empty;
            lbl_EducationTypeError.IsVisible = false;
            // Resetting the selection matters because RequiredControl reads this value, not the
            // picker text.
            _viewModel.SelectedEducationType = default(EducationTypes?);
            #endregion
            #region country
            picker_Country.ItemText = "Seç";
            lbl_CountryError.Text = string.Empty;
            lbl_CountryError.IsVisible = false;
            _viewModel.SelectedCountry = default(Guid?);
            #endregion
            #region school
            frame_LookupSchool.BorderColor = Color.Transparent;
            lbl_SelectedSchool.Text = "Seç";
            lbl_SchoolError.IsVisible = false;
            lbl_SchoolError.Text = string.Empty;
            _viewModel.SelectedSchool = null;
            #endregion
            #region schoolselection
            frame_LookupDivision.BorderColor = Color.Transparent;
            lbl_SelectedSchoolDivision.Text = "Seç";
            lbl_DivisionError.Text = string.Empty;
            lbl_DivisionError.IsVisible = false;
            _viewModel.SelectedSchoolDivision = null;
            #endregion
            #region education status
            lbl_EducationStatusError.Text = string.Empty;
            lbl_EducationStatusError.IsVisible = false;
            lbl_EndDateInfo.Text = AppResources.EndDate;
            stack_EndDate.IsVisible = true;
            stack_HaveEducationChangeProgram.IsVisible = true;
            // Status is cleared before SetEducationStatusVisiualization runs, so the status
            // visuals show no selection. The end-date block and the exchange-program block are
            // made visible again.
            _viewModel.SelectedEducationStatus = null;
            SetEducationStatusVisiualization();
            picker_EndMonth.PickerIsNotValid = false;
            lbl_EndDateError.Text = string.Empty;
            lbl_EndDateError.IsVisible = false;
            picker_EndMonth.ItemText = AppResources.Month;
            picker_EndYear.ItemText = AppResources.Year;
            _viewModel.SelectedEndDateMonth = null;
            _viewModel.SelectedEndDateYear = null;
            _viewModel.EndDateMonths = null;
            _viewModel.EndDateYears = null;
            // Also resets the free-text high-school frame and the school error, which the lookup
            // reset above does not cover.
            frame_School.BorderColor = Color.Transparent;
            lbl_SchoolError.IsVisible = false;
            lbl_SchoolError.Text = string.Empty;
            _viewModel.HaveEducationChangeProgram = false;
            // Sets the exchange-program checkbox image to gray, in step with the false flag set
            // just before.
            img_HaveEducationChangeProgram.Source = SvgImageSource.FromFile($"ic_checkbox_gray.svg");
            #endregion
        }
    }
}
