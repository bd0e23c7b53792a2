/*
 * Wires up and drives the education add/edit form. BuildUI runs once to attach change and tap
 * handlers on the main thread, then sets up the page for one of three modes: adding a high school
 * entry from the evaluation flow, adding a general entry, or editing an existing one. The handlers
 * write picker and tap choices into the shared _viewModel and hide each field's error once it has
 * a value. The helper methods then read _viewModel.SelectedEducationLevel and
 * SelectedEducationStatus back to restyle the level circles and status radios, and to choose which
 * inputs are visible.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ApplicantApp.ViewModels.Profile;
using ApplicantApp.Constants;
using ApplicantApp.Models;
using ApplicantApp.Resources;
using ApplicantApp.Services;
using FFImageLoading.Svg.Forms;
using System.Threading.Tasks;

namespace ApplicantApp.Pages.Profile
{
    public partial class AddOrUpdateEducationPage : ContentPage
    {
        /// <summary>
        /// The returned task completes once the main-thread work has been queued, not after it has
        /// run, so awaiting BuildUI does not guarantee that the handlers are attached or the edit
        /// data is loaded.
        /// </summary>
        private async Task BuildUI()
        {
            await Task.Run(() =>
            {
                // Every control access and handler subscription goes through the main thread,
                // because the outer Task.Run places this code on a pool thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    entry_SchoolText.TextChanged += (sender, e) =>
                    {
                        // Only a non-empty value clears the error; clearing the text again does
                        // not bring the error back.
                        if (!string.IsNullOrEmpty((sender as Controls.BorderlessEntry).Text))
                        {
                            lbl_SchoolError.IsVisible = false;
                            frame_School.BorderColor = Color.Transparent;
                        }
                    };

                    // PropertyChanged fires for any property on the picker, not only for a new
                    // selection, so the null check below skips changes made before anything has
                    // been picked.
                    picker_EducationType.PropertyChanged += (sender, e) =>
                    {
                        if ((sender as FormControls.CustomPicker).GetPickerValue != null)
                        {
                            var GetPickedItem = (sender as FormControls.CustomPicker).GetPickerValue as PickerItemModel<EducationTypes>;
                            _viewModel.SelectedEducationType = GetPickedItem.Value;

                            lbl_EducationTypeError.IsVisible = false;
                            picker_EducationType.PickerIsNotValid = false;
                        }
                    };

                    picker_Country.PropertyChanged += (sender, e) =>
                    {
                        if ((sender as FormControls.CustomPicker).GetPickerValue != null)
                        {
                            var GetPickedItem = (sender as FormControls.CustomPicker).GetPickerValue as PickerItemModel<Guid>;
                            _viewModel.SelectedCountry = GetPickedItem.Value;

                            lbl_CountryError.IsVisible = false;
                            picker_Country.PickerIsNotValid = false;
                        }
                    };

                    // The two end-date pickers share one error label. Each writes its own part of
                    // the date into the view model and clears the error only when both parts are
                    // set.
                    picker_EndMonth.PropertyChanged += (sender, e) =>
                    {
                        if ((sender as FormControls.CustomPicker).GetPickerValue != null)
                        {
                            var GetPickedItem = (sender as FormControls.CustomPicker).GetPickerValue as PickerItemModel<int>;
                            _viewModel.SelectedEndDateMonth = GetPickedItem?.Value;
                            // Example: picking month 5 while the year is still null leaves the
                            // error showing. Picking a year afterwards clears the label from the
                            // year handler and marks only the year picker as valid.
                            if (_viewModel.SelectedEndDateMonth != null && _viewModel.SelectedEndDateYear != null)
                            {
                                lbl_EndDateError.IsVisible = false;
                                picker_EndMonth.PickerIsNotValid = false;
                            }
                        }
                    };

                    picker_EndYear.PropertyChanged += (sender, e) =>
                    {
                        if ((sender as FormControls.CustomPicker).GetPickerValue != null)
                        {
                            var GetPickedItem = (sender as FormControls.CustomPicker).GetPickerValue as PickerItemModel<int>;
                            _viewModel.SelectedEndDateYear = GetPickedItem?.Value;
                            if (_viewModel.SelectedEndDateMonth != null && _viewModel.SelectedEndDateYear != null)
                            {
                                lbl_EndDateError.IsVisible = false;
                                picker_EndYear.PickerIsNotValid = false;
                            }
                        }
                    };

                    // All three status taps first reset both end-date pickers to placeholder items
                    // and null out the stored month and year, so a date chosen under one status is
                    // never carried over to another.
                    var gestureRec_ToGraduate = new TapGestureRecognizer();
                    gestureRec_ToGraduate.Tapped += (sender, e) =>
                    {
                        picker_EndMonth.SetSelectedItem = new PickerItemModel<int?>() { Text = AppResources.Month };
                        picker_EndYear.SetSelectedItem = new PickerItemModel<int?>() { Text = AppResources.Year };
                        _viewModel.SelectedEndDateMonth = null;
                        _viewModel.SelectedEndDateYear = null;

                        _viewModel.SelectedEducationStatus = EducationStatus.ToGraduate;
                        SetEducationStatusVisiualization();

                        lbl_EndDateInfo.Text = AppResources.EndDate;
                        stack_EndDate.IsVisible = true;
                        stack_HaveEducationChangeProgram.IsVisible = true;
                        // Clearing the source before assigning it makes the picker register a
                        // change even when the same year list is assigned again, because a
                        // bindable property set to its current value raises no change
                        // notification.
                        picker_EndYear.PickerSource = null;
                        picker_EndYear.PickerSource = _viewModel.GraduatedEndDateYears;

                        lbl_EducationStatusError.IsVisible = false;
                    };
                    stack_ToGraduate.GestureRecognizers.Add(gestureRec_ToGraduate);

                    var gestureRec_KeepCoing = new TapGestureRecognizer();
                    gestureRec_KeepCoing.Tapped += (sender, e) =>
                    {
                        picker_EndMonth.SetSelectedItem = new PickerItemModel<int?>() { Text = AppResources.Month };
                        picker_EndYear.SetSelectedItem = new PickerItemModel<int?>() { Text = AppResources.Year };
                        _viewModel.SelectedEndDateMonth = null;
                        _viewModel.SelectedEndDateYear = null;

                        _viewModel.SelectedEducationStatus = EducationStatus.KeepGoing;
                        SetEducationStatusVisiualization();

                        lbl_EndDateInfo.Text = AppResources.EstimatedEndDate;
                        stack_EndDate.IsVisible = true;
                        stack_HaveEducationChangeProgram.IsVisible = true;
                        // An expected end date offers a different year list
                        // (EstimatedEndDateYears) from a completed one.
                        picker_EndYear.PickerSource = _viewModel.EstimatedEndDateYears;

                        lbl_EducationStatusError.IsVisible = false;
                    };
                    stack_KeepGoing.GestureRecognizers.Add(gestureRec_KeepCoing);

                    // Abandoning hides the end date entirely. The change-program row is hidden
                    // only for high school, and for other levels it keeps whatever visibility it
                    // already had.
                    var gestureRec_Abadonmant = new TapGestureRecognizer();
                    gestureRec_Abadonmant.Tapped += (sender, e) =>
                    {
                        picker_EndMonth.SetSelectedItem = new PickerItemModel<int?>() { Text = AppResources.Month };
                        picker_EndYear.SetSelectedItem = new PickerItemModel<int?>() { Text = AppResources.Year };
                        _viewModel.SelectedEndDateMonth = null;
                        _viewModel.SelectedEndDateYear = null;

                        _viewModel.SelectedEducationStatus = EducationStatus.Abondanment;
                        SetEducationStatusVisiualization();

                        stack_EndDate.IsVisible = false;
                        if (_viewModel.SelectedEducationLevel == EducationLevels.Highschool)
                        {
                            stack_HaveEducationChangeProgram.IsVisible = false;
                        }

                        lbl_EducationStatusError.IsVisible = false;
                    };
                    stack_Abandonment.GestureRecognizers.Add(gestureRec_Abadonmant);

                    var gestureRec_HaveEducationChangeProgram = new TapGestureRecognizer();
                    // The icon is chosen from the value before it is toggled. If the value was
                    // true, it becomes false and shows gray; otherwise it becomes true and shows
                    // red.
                    gestureRec_HaveEducationChangeProgram.Tapped += (s, e) =>
                    {
                        if (_viewModel.HaveEducationChangeProgram == true)
                        {
                            img_HaveEducationChangeProgram.Source = SvgImageSource.FromFile("ic_checkbox_gray.svg");
                        }
                        else
                        {
                            img_HaveEducationChangeProgram.Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
                        }

                        _viewModel.HaveEducationChangeProgram = !_viewModel.HaveEducationChangeProgram;
                    };
                    stack_HaveEducationChangeProgram.GestureRecognizers.Add(gestureRec_HaveEducationChangeProgram);


                    if (IsCreatePage)
                    {
                        // Entered from the evaluation flow, the level is fixed to high school and
                        // the level selector is hidden, and the page title is set to a fixed
                        // literal rather than a resource string.
                        if (IsFromEvaluationPage)
                        {
                            scrool_EducationLevel.IsVisible = false;
                            lbl_pageTitle.Text = "Lise Ekle";
                            stack_Cancel.IsVisible = true;
                            stack_Add.IsVisible = true;
                            stack_Delete.IsVisible = false;
                            stack_Update.IsVisible = false;
                            // The level has to be set before the two visualization calls, because
                            // both read it from the view model.
                            _viewModel.SelectedEducationLevel = EducationLevels.Highschool;
                            SetEducationLevelVisiualization();
                            SetRequirementsForEducationLevel();

                            ClearPage();
                        }
                        else
                        {
                            this.lbl_pageTitle.Text = AppResources.AddEducation;
                            stack_Cancel.IsVisible = true;
                            stack_Add.IsVisible = true;
                            stack_Delete.IsVisible = false;
                            stack_Update.IsVisible = false;
                            // A general add starts with the undergraduate level preselected, and
                            // the level selector stays visible.
                            _viewModel.SelectedEducationLevel = EducationLevels.UnderGraduate;
                            SetEducationLevelVisiualization();
                            SetRequirementsForEducationLevel();
                        }
                    }
                    else
                    {
                        this.lbl_pageTitle.Text = AppResources.UpdateEducation;
                        // The id is given to the view model before the detail load so that it is
                        // in place when the existing entry is fetched. The Delete and Update
                        // buttons appear only after that load finishes.
                        _viewModel.EducationId = EducationId;
                        await GetAndSetEducationDetail();
                        stack_Delete.IsVisible = true;
                        stack_Update.IsVisible = true;
                        stack_Cancel.IsVisible = false;
                        stack_Add.IsVisible = false;
                    }
                });
            });
        }

        /// <summary>
        /// Resets all five level circles to gray, then highlights only the selected level in red
        /// with a white icon. A level that matches none of the branches leaves every circle gray.
        /// High school and pre-graduate use the same degree icon.
        /// </summary>
        private void SetEducationLevelVisiualization()
        {
            circle_HighSchool.BackgroundColor = Statics.WelvetoCircleBackgroundGray;
            img_HighSchool.Source = SvgImageSource.FromFile("ak_degree_1_gray.svg");
            circle_PreGraduate.BackgroundColor = Statics.WelvetoCircleBackgroundGray;
            img_PreGraduate.Source = SvgImageSource.FromFile("ak_degree_1_gray.svg");
            circle_UnderGraduate.BackgroundColor = Statics.WelvetoCircleBackgroundGray;
            img_UnderGraduate.Source = SvgImageSource.FromFile("ak_degree_2_gray.svg");
            circle_Graduate.BackgroundColor = Statics.WelvetoCircleBackgroundGray;
            img_Graduate.Source = SvgImageSource.FromFile("ak_degree_3_gray.svg");
            circle_Phd.BackgroundColor = Statics.WelvetoCircleBackgroundGray;
            img_Phd.Source = SvgImageSource.FromFile("ak_degree_4_gray.svg");

            if (_viewModel.SelectedEducationLevel == EducationLevels.Highschool)
            {
                circle_HighSchool.BackgroundColor = Statics.WelvetoRed;
                img_HighSchool.Source = SvgImageSource.FromFile("ak_degree_1_white.svg");
            }
            else if (_viewModel.SelectedEducationLevel == EducationLevels.PreGraduate)
            {
                circle_PreGraduate.BackgroundColor = Statics.WelvetoRed;
                img_PreGraduate.Source = SvgImageSource.FromFile("ak_degree_1_white.svg");
            }
            else if (_viewModel.SelectedEducationLevel == EducationLevels.UnderGraduate)
            {
                circle_UnderGraduate.BackgroundColor = Statics.WelvetoRed;
                img_UnderGraduate.Source = SvgImageSource.FromFile("ak_degree_2_white.svg");
            }
            else if (_viewModel.SelectedEducationLevel == EducationLevels.Graduate)
            {
                circle_Graduate.BackgroundColor = Statics.WelvetoRed;
                img_Graduate.Source = SvgImageSource.FromFile("ak_degree_3_white.svg");
            }
            else if (_viewModel.SelectedEducationLevel == EducationLevels.Phd)
            {
                circle_Phd.BackgroundColor = Statics.WelvetoRed;
                img_Phd.Source = SvgImageSource.FromFile("ak_degree_4_white.svg");
            }
        }

        /// <summary>
        /// Follows the same reset-then-highlight pattern for the three status radios, so exactly
        /// one is red when the status matches and none is red otherwise.
        /// </summary>
        private void SetEducationStatusVisiualization()
        {
            img_ToGraduate.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
            img_KeepGoing.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
            img_Abandonment.Source = SvgImageSource.FromFile("ic_radio_gray.svg");

            if (_viewModel.SelectedEducationStatus == EducationStatus.ToGraduate)
            {
                img_ToGraduate.Source = SvgImageSource.FromFile("ic_radio_red.svg");
            }
            else if (_viewModel.SelectedEducationStatus == EducationStatus.KeepGoing)
            {
                img_KeepGoing.Source = SvgImageSource.FromFile("ic_radio_red.svg");
            }
            else if (_viewModel.SelectedEducationStatus == EducationStatus.Abondanment)
            {
                img_Abandonment.Source = SvgImageSource.FromFile("ic_radio_red.svg");
            }
        }

        /// <summary>
        /// High school entries use the free-text school field and hide division and education type.
        /// Every other level uses the school lookup and shows division and education type, so this
        /// must run again whenever the selected level changes.
        /// </summary>
        private void SetRequirementsForEducationLevel()
        {
            if (_viewModel.SelectedEducationLevel == EducationLevels.Highschool)
            {
                frame_School.IsVisible = true;
                frame_LookupSchool.IsVisible = false;
                stack_Division.IsVisible = false;
                stack_EducationType.IsVisible = false;
            }
            else
            {
                frame_School.IsVisible = false;
                frame_LookupSchool.IsVisible = true;
                stack_Division.IsVisible = true;
                stack_EducationType.IsVisible = true;
            }
        }
    }
}
