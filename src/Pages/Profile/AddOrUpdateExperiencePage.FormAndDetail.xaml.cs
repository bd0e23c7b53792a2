/*
 * Wires up the add-or-update work-experience form. Pickers and entries push their choices into the
 * page's view model and hide the matching error markers as soon as a value arrives. Some picker
 * choices also change other parts of the form: the sector decides between a lookup company field
 * and a free-text one, the country decides whether the city picker shows, and the chosen start or
 * end year decides which month list the month picker offers. BuildUI attaches these handlers and
 * picks the Add or Update buttons. In update mode it then loads the stored record through
 * GetAndSetWorkExperienceDetail, and StillWorkingCheckEvent keeps the checkbox image and end-date
 * section in step with the view model's StillWorking flag.
 */
#pragma warning disable 1591

using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using FFImageLoading.Svg.Forms;
using ApplicantApp.Controls;
using ApplicantApp.FormControls;
using ApplicantApp.Models;
using ApplicantApp.Resources;

namespace ApplicantApp.Pages.Profile {
    
    
    /// <summary>
    /// AddOrUpdateExperiencePage
    /// </summary>
    public partial class AddOrUpdateExperiencePage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Attaches every form handler and then sets the page up for create or update mode; each
        /// call adds another copy of each handler, so calling it twice makes every handler run
        /// twice per change.
        /// </summary>
        private async System.Threading.Tasks.Task BuildUI() {
            // The background task only posts work to the main thread; all view access happens
            // inside the posted lambda, because Xamarin.Forms views must be touched on the UI
            // thread.
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Any property change on the work-type picker lands here; a null picker value
                    // is ignored, so clearing the picker leaves the last SelectedWorkType and
                    // error state as they were.
                    picker_WorkType.PropertyChanged += (sender, e) =>
                    {
                        if (((CustomPicker)sender).GetPickerValue != null)
                        {
                            // Work types are keyed by int, unlike sectors, countries and cities,
                            // which are keyed by Guid.
                            var selectedPickerValue=((CustomPicker)sender).GetPickerValue as PickerItemModel<int>;
                            _viewModel.SelectedWorkType = selectedPickerValue.Value;
                            lbl_WorkTypeError.IsVisible = false;
                            picker_WorkType.PickerIsNotValid = false;
                        }
                    };

                    // The chosen sector decides which company input is live, and the other input
                    // is cleared so only one of CompanyText and SelectedCompany carries a value.
                    picker_Sector.PropertyChanged += (sender, e) =>
                    {
                        if (((CustomPicker)sender).GetPickerValue != null)
                        {
                            var selectedPickerValue = ((CustomPicker)sender).GetPickerValue as PickerItemModel<Guid>;

                            // A sector counts as a lookup sector when its record in
                            // OriginalSectors has Type 1; then the company is chosen from a lookup
                            // instead of typed in.
                            if (_viewModel.OriginalSectors.Any(z=>z.Id.Equals(selectedPickerValue.Value) && z.Type==1))
                            {
                                frame_Company.IsVisible = false;
                                frame_LookupCompany.IsVisible = true;
                                _viewModel.CompanyText = string.Empty;
                            }
                            else
                            {
                                // Any other sector, including one missing from OriginalSectors,
                                // falls back to the free-text company entry and drops a previously
                                // chosen lookup company.
                                frame_Company.IsVisible = true;
                                frame_LookupCompany.IsVisible = false;
                                _viewModel.SelectedCompany =null;
                            }

                            _viewModel.SelectedSector = selectedPickerValue.Value;

                            lbl_SectorError.IsVisible = false;
                            picker_Sector.PickerIsNotValid = false;
                        }
                    };

                    // The text handlers below only ever remove the error styling, by making the
                    // frame border transparent and hiding the label; emptying a field again does
                    // not bring the error back.
                    entry_Company.TextChanged += (sender, e) =>
                    {
                        if (!string.IsNullOrEmpty(((BorderlessEntry)sender).Text))
                        {
                            frame_Company.BorderColor = Color.Transparent;
                            lbl_CompanyError.IsVisible = false;
                        }
                    };

                    entry_Division.TextChanged += (sender, e) =>
                    {
                        if (!string.IsNullOrEmpty(((BorderlessEntry)sender).Text))
                        {
                            frame_Division.BorderColor = Color.Transparent;
                            lbl_DivisionError.IsVisible = false;
                        }
                    };

                    entry_Title.TextChanged += (sender, e) =>
                    {
                        if (!string.IsNullOrEmpty(((BorderlessEntry)sender).Text))
                        {
                            frame_Title.BorderColor = Color.Transparent;
                            lbl_TitleError.IsVisible = false;
                        }
                    };

                    // The city picker is shown only for the country whose Code in
                    // OriginalCountries is "TR"; picking any other country hides it.
                    picker_Country.PropertyChanged += (sender, e) =>
                    {
                        if (((CustomPicker)sender).GetPickerValue != null)
                        {
                            var selectedItem = ((CustomPicker)sender).GetPickerValue as PickerItemModel<Guid>;

                            if (_viewModel.OriginalCountries.Any(z => z.Id.Equals(selectedItem.Value) && z.Code == "TR"))
                            {
                                stack_City.IsVisible = true;
                            }
                            else
                            {
                                // Hiding the city picker also clears SelectedCity, so a city
                                // chosen for an earlier country is not kept for the new one.
                                stack_City.IsVisible = false;
                                _viewModel.SelectedCity = null;
                            }
                            _viewModel.SelectedCountry = selectedItem.Value;
                        
                            lbl_CountryError.IsVisible = false;
                            picker_Country.PickerIsNotValid = false;
                        }
                    };

                    // Stores the chosen city Guid and clears the city error; this only happens
                    // while the city section is visible.
                    picker_City.PropertyChanged += (sender, e) =>
                    {
                        if (((CustomPicker)sender).GetPickerValue != null)
                        {
                            var selectedPickerValue = ((CustomPicker)sender).GetPickerValue as PickerItemModel<Guid>;
                            _viewModel.SelectedCity = selectedPickerValue.Value;

                            lbl_CityError.IsVisible = false;
                            picker_City.PickerIsNotValid = false;
                        }
                    };

                    // The start-date error label covers month and year together, so it is hidden
                    // only once both SelectedStartDateYear and SelectedStartDateMonth have values.
                    picker_StartMonth.PropertyChanged += (sender, e) =>
                     {
                         if (((CustomPicker)sender).GetPickerValue != null)
                         {
                             var selectedPickerValue = ((CustomPicker)sender).GetPickerValue as PickerItemModel<int>;
                             _viewModel.SelectedStartDateMonth = selectedPickerValue.Value;

                             if (_viewModel.SelectedStartDateYear.HasValue)
                             {
                                 if (_viewModel.SelectedStartDateMonth.HasValue)
                                     lbl_StartDateError.IsVisible = false;
                             }

                             picker_StartMonth.PickerIsNotValid = false;
                         }
                     };

                    // Besides storing the year, this handler swaps the month picker's list
                    // depending on whether the current year was chosen, and tries to keep the
                    // month the user had already picked.
                    picker_StartYear.PropertyChanged += (sender, e) =>
                    {
                        if (((CustomPicker)sender).GetPickerValue != null)
                        {
                            var selectedPickerValue = ((CustomPicker)sender).GetPickerValue as PickerItemModel<int>;
                            _viewModel.SelectedStartDateYear = selectedPickerValue.Value;

                            if (_viewModel.SelectedStartDateYear.HasValue)
                            {
                                if (_viewModel.SelectedStartDateMonth.HasValue)
                                    lbl_StartDateError.IsVisible = false;
                            }

                            picker_StartYear.PickerIsNotValid = false;

                            // Picking the current year switches the month list to
                            // CurrentStartDateMonths; any other year restores AllMonths.
                            if (_viewModel.SelectedStartDateYear != null && _viewModel.SelectedStartDateYear == DateTime.Now.Year)
                            {
                                // The selected month is read before PickerSource is replaced,
                                // because replacing the source may reset the picker's current
                                // value.
                                var previousItem = picker_StartMonth.GetPickerValue as PickerItemModel<int>;
                                picker_StartMonth.PickerSource = _viewModel.CurrentStartDateMonths;

                                if (previousItem != null)
                                {
                                    // The earlier month is found again by its int Value in
                                    // AllMonths. For example, if month 3 was chosen, the item
                                    // whose Value is 3 is re-selected after the swap.
                                    picker_StartMonth.SetSelectedItem = _viewModel.AllMonths.Where(x => (x as PickerItemModel<int>).Value == previousItem.Value).FirstOrDefault();
                                }
                                else
                                {
                                    // When no month was chosen yet, SelectedStartDateMonth is set
                                    // to null explicitly so the view model has no month left over
                                    // for the new list.
                                    _viewModel.SelectedStartDateMonth = null;
                                }
                            }
                            else
                            {
                                // For a year other than the current one, the full month list comes
                                // back and the earlier month, if any, is re-selected the same way.
                                var previousItem = picker_StartMonth.GetPickerValue as PickerItemModel<int>;
                                picker_StartMonth.PickerSource = _viewModel.AllMonths;

                                if (previousItem != null)
                                {
                                    picker_StartMonth.SetSelectedItem = _viewModel.AllMonths.Where(x => (x as PickerItemModel<int>).Value == previousItem.Value).FirstOrDefault();
                                }
                            }
                        }
                    };

                    // Stores the end month, then checks the whole date range. The range check sits
                    // outside the null guard, so it also runs when the picker fires with no value,
                    // using whatever the view model already holds.
                    picker_EndMonth.PropertyChanged += (sender, e) =>
                    {
                        if (((CustomPicker)sender).GetPickerValue != null)
                        {
                            var selectedPickerValue = ((CustomPicker)sender).GetPickerValue as PickerItemModel<int>;
                            _viewModel.SelectedEndDateMonth = selectedPickerValue.Value;

                            if (_viewModel.SelectedEndDateMonth.HasValue)
                            {
                                if (_viewModel.SelectedEndDateYear.HasValue)
                                    lbl_EndDateError.IsVisible = false;
                            }

                            picker_EndMonth.PickerIsNotValid = false;
                        }
                        // The range is compared only when start month, start year, end month and
                        // end year all have values; if any is missing, the end-date error label
                        // keeps its current state.
                        if (_viewModel.SelectedStartDateMonth.HasValue)
                        {
                            if (_viewModel.SelectedStartDateYear.HasValue)
                            {
                                if (_viewModel.SelectedEndDateMonth.HasValue)
                                {
                                    if (_viewModel.SelectedEndDateYear.HasValue)
                                    {
                                        // Both dates are built on the first of their month, so
                                        // only year and month count. For example, start year Y
                                        // month 5 against end year Y month 3 gives an end before
                                        // the start, and the error is shown.
                                        var startDate = new DateTime(_viewModel.SelectedStartDateYear.Value, _viewModel.SelectedStartDateMonth.Value, 1);
                                        var endDate = new DateTime(_viewModel.SelectedEndDateYear.Value,_viewModel.SelectedEndDateMonth.Value,1);

                                        // Equal months pass, so a job that starts and ends in the
                                        // same month is allowed.
                                        if (endDate< startDate)
                                        {
                                            lbl_EndDateError.Text = "Bitiş tarihi başlangıç tarihinden büyük olamaz.";
                                            lbl_EndDateError.IsVisible = true;
                                            // Leaving here only ends this handler call; the values
                                            // already written to the view model stay.
                                            return;
                                        }
                                        else
                                        {
                                            lbl_EndDateError.Text = String.Empty;
                                            lbl_EndDateError.IsVisible = false;
                                        }
                                    }
                                }
                            }
                        }
                    };

                    // Does what the end-month handler does, then adjusts the end-month list for
                    // the chosen year the same way the start-year handler adjusts the start-month
                    // list.
                    picker_EndYear.PropertyChanged += (sender, e) =>
                    {
                        if (((CustomPicker)sender).GetPickerValue != null)
                        {
                            var selectedPickerValue = ((CustomPicker)sender).GetPickerValue as PickerItemModel<int>;
                            _viewModel.SelectedEndDateYear = selectedPickerValue.Value;
                           
                            picker_EndYear.PickerIsNotValid = false;

                            if (_viewModel.SelectedEndDateMonth.HasValue)
                            {
                                if (_viewModel.SelectedEndDateYear.HasValue)
                                    lbl_EndDateError.IsVisible = false;
                            }

                        }

                        // Same four-value range check as in the end-month handler, so changing
                        // either end picker re-checks the order against the start date.
                        if (_viewModel.SelectedStartDateMonth.HasValue)
                        {
                            if (_viewModel.SelectedStartDateYear.HasValue)
                            {
                                if (_viewModel.SelectedEndDateMonth.HasValue)
                                {
                                    if (_viewModel.SelectedEndDateYear.HasValue)
                                    {
                                        var startDate=new DateTime(_viewModel.SelectedStartDateYear.Value,_viewModel.SelectedStartDateMonth.Value,1);
                                        var endDate = new DateTime(_viewModel.SelectedEndDateYear.Value, _viewModel.SelectedEndDateMonth.Value, 1);

                                        if (endDate<startDate)
                                        {
                                            lbl_EndDateError.Text = "Bitiş tarihi başlangıç tarihinden büyük olamaz.";
                                            lbl_EndDateError.IsVisible = true;
                                        }
                                        else
                                        {
                                            lbl_EndDateError.Text = String.Empty;
                                            lbl_EndDateError.IsVisible = false;
                                        }
                                    }
                                }
                            }
                        }
  
                        // The month-list swap also runs when the end-year picker fires with no
                        // value, and then takes the else branch and restores AllMonths, unless
                        // SelectedEndDateYear still holds the current year.
                        if (_viewModel.SelectedEndDateYear != null && _viewModel.SelectedEndDateYear == DateTime.Now.Year)
                        {
                            // The chosen end month is read before PickerSource changes, so it can
                            // be re-selected by Value from AllMonths afterwards.
                            var previousItem = picker_EndMonth.GetPickerValue as PickerItemModel<int>;
                            picker_EndMonth.PickerSource = _viewModel.CurrentStartDateMonths;

                            if (previousItem != null)
                            {
                                picker_EndMonth.SetSelectedItem = _viewModel.AllMonths.Where(x => (x as PickerItemModel<int>).Value == previousItem.Value).FirstOrDefault();
                            }
                            else
                            {
                                // With no end month picked yet, SelectedEndDateMonth is cleared so
                                // it does not keep a month from before the list was swapped.
                                _viewModel.SelectedEndDateMonth = null;
                            }
                        }
                        else
                        {
                            var previousItem = picker_EndMonth.GetPickerValue as PickerItemModel<int>;
                            picker_EndMonth.PickerSource = _viewModel.AllMonths;

                            if (previousItem != null)
                            {
                                picker_EndMonth.SetSelectedItem = _viewModel.AllMonths.Where(x => (x as PickerItemModel<int>).Value == previousItem.Value).FirstOrDefault();
                            }
                        }
                    };

                    // Create mode offers Cancel and Add; update mode offers Delete and Update.
                    // Each pair is shown while the other is hidden.
                    if (IsCreatePage)
                    {
                        lbl_pageTitle.Text=AppResources.AddExperience;

                        stack_Cancel.IsVisible = true;
                        stack_Add.IsVisible = true;

                        stack_Delete.IsVisible = false;
                        stack_Update.IsVisible = false;
                    }
                    else
                    {
                        lbl_pageTitle.Text=AppResources.UpdateExperience;
                        // ExperienceId is copied into the view model before loading, and
                        // GetAndSetWorkExperienceDetail later overwrites it with the Id of the
                        // record actually returned.
                        _viewModel.ExperienceId = ExperienceId;

                        // The handlers above are already attached when the stored record fills the
                        // pickers, so any handler the pickers raise while being filled runs its
                        // visibility rules, such as the sector and country rules.
                        await GetAndSetWorkExperienceDetail();

                        stack_Delete.IsVisible = true;
                        stack_Update.IsVisible = true;


                        stack_Cancel.IsVisible = false;
                        stack_Add.IsVisible = false;
                    }
                });
            });
        }

        /// <summary>
        /// Loads the stored experience and copies each field into the view model and the matching
        /// control. Picker items are found by comparing each item's Value with the stored Id or
        /// number, and a value with no matching item leaves the picker with no selection.
        /// </summary>
        private async Task GetAndSetWorkExperienceDetail()
        {
            // Nothing is loaded while the view model reports a running operation; the form then
            // stays as BuildUI left it.
            if (!_viewModel.IsBusy)
            {
                // The load runs through RunSafe and fills WorkExperienceDetail; every line that
                // follows reads from that result.
                await _viewModel.RunSafe(_viewModel.GetExperience(ExperienceId), true);
                _viewModel.ExperienceId = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.Id;

                // A missing stored work type becomes a null SelectedWorkType, and the lookup then
                // finds no picker item.
                _viewModel.SelectedWorkType = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.WorkType == null ? null : (int?)_viewModel.WorkExperienceDetail.ApplicantWorkExperience.WorkType.Value;
                picker_WorkType.SetSelectedItem = _viewModel.WorkTypes.Where(z => (z as PickerItemModel<int>).Value == _viewModel.SelectedWorkType).FirstOrDefault();

                _viewModel.SelectedSector = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.Sector.Id;
                picker_Sector.SetSelectedItem = _viewModel.Sectors.Where(z => (z as PickerItemModel<Guid>).Value == _viewModel.WorkExperienceDetail.ApplicantWorkExperience.Sector.Id).FirstOrDefault();

                // A linked Account turns into a lookup company with the account's Id as its value;
                // without one, a non-empty OtherCompany turns the Company text into a lookup
                // company with Guid.Empty as its value.
                if (_viewModel.WorkExperienceDetail.ApplicantWorkExperience.Account != null)
                {
                    _viewModel.SelectedCompany = new LookupItemModel
                    {
                        DisplayText = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.Account.Value,
                        Text = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.Account.Value,
                        Value = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.Account.Id,
                        IconType = "ic_checkbox_gray.svg"
                    };

                    lbl_SelectedCompany.Text = _viewModel.SelectedCompany.DisplayText;
                }
                else if (!string.IsNullOrEmpty(_viewModel.WorkExperienceDetail.ApplicantWorkExperience.OtherCompany))
                {
                    // In this branch the lookup entry shows the Company text, although the branch
                    // is chosen by OtherCompany being non-empty.
                    _viewModel.SelectedCompany = new LookupItemModel
                    {
                        DisplayText = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.Company,
                        Text = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.Company,
                        Value = Guid.Empty,
                        IconType = "ic_checkbox_gray.svg"
                    };

                    lbl_SelectedCompany.Text = _viewModel.SelectedCompany.DisplayText;
                }

                // CompanyText is filled from Company no matter which branch ran above, so both
                // company inputs hold text after loading.
                _viewModel.CompanyText = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.Company;
                _viewModel.DivisionText = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.ApplicantUnit;
                _viewModel.TitleText = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.ApplicantPosition;

                // Country and city are filled only when the stored record has them; otherwise the
                // pickers keep their current state.
                if (_viewModel.WorkExperienceDetail.ApplicantWorkExperience.Country != null)
                {
                    _viewModel.SelectedCountry = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.Country.Id;
                    var item = _viewModel.Countries.Where(z => (z as PickerItemModel<Guid>).Value == _viewModel.WorkExperienceDetail.ApplicantWorkExperience.Country.Id).FirstOrDefault();
                    picker_Country.SetSelectedItem = item;
                }

                if (_viewModel.WorkExperienceDetail.ApplicantWorkExperience.City != null)
                {
                    _viewModel.SelectedCity = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.City.Id;
                    picker_City.SetSelectedItem = _viewModel.Cities.Where(z => (z as PickerItemModel<Guid>).Value == _viewModel.WorkExperienceDetail.ApplicantWorkExperience.City.Id).ToArray().FirstOrDefault();
                }

                // The start year is set before the start month, because the start-year handler may
                // replace the month picker's list for the current year.
                if (_viewModel.WorkExperienceDetail.ApplicantWorkExperience.StartDate.HasValue)
                {
                    _viewModel.SelectedStartDateYear = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.StartDate.Value.Year;
                    picker_StartYear.SetSelectedItem = _viewModel.StartDateYears.Where(z => (z as PickerItemModel<int>).Value == _viewModel.WorkExperienceDetail.ApplicantWorkExperience.StartDate.Value.Year).FirstOrDefault();

                    _viewModel.SelectedStartDateMonth = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.StartDate.Value.Month;
                    picker_StartMonth.SetSelectedItem = _viewModel.StartDateMonths.Where(z => (z as PickerItemModel<int>).Value == _viewModel.WorkExperienceDetail.ApplicantWorkExperience.StartDate.Value.Month).FirstOrDefault();
                }

                // StillWorking is stored first, and StillWorkingCheckEvent then updates the
                // checkbox image and hides or shows the end-date section to match.
                _viewModel.StillWorking = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.StillWorking.Value;
                StillWorkingCheckEvent();

                // End year and month are loaded whenever the record has an end date, even if the
                // end-date section was just hidden because StillWorking is true.
                if (_viewModel.WorkExperienceDetail.ApplicantWorkExperience.EndDate.HasValue)
                {
                    _viewModel.SelectedEndDateYear = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.EndDate.Value.Year;
                    picker_EndYear.SetSelectedItem = _viewModel.EndDateYears.Where(z => (z as PickerItemModel<int>).Value == _viewModel.WorkExperienceDetail.ApplicantWorkExperience.EndDate.Value.Year).FirstOrDefault();

                    _viewModel.SelectedEndDateMonth = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.EndDate.Value.Month;
                    picker_EndMonth.SetSelectedItem = _viewModel.EndDateMonths.Where(z => (z as PickerItemModel<int>).Value == _viewModel.WorkExperienceDetail.ApplicantWorkExperience.EndDate.Value.Month).FirstOrDefault();
                }

                // The description is filled last from JobDefinition.
                _viewModel.DescriptionText = _viewModel.WorkExperienceDetail.ApplicantWorkExperience.JobDefinition;
            }
        }

        /// <summary>
        /// Matches the still-working checkbox image and the end-date section to the current
        /// StillWorking flag: a set flag gives the red checkbox and hides the end-date label and
        /// pickers, and a cleared flag gives the gray checkbox and shows them.
        /// </summary>
        private void StillWorkingCheckEvent()
        {
            if (_viewModel.StillWorking)
                img_StillWorking.Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
            else
                img_StillWorking.Source = SvgImageSource.FromFile("ic_checkbox_gray.svg");

            // Hiding stack_EndDate does not clear SelectedEndDateYear or SelectedEndDateMonth, so
            // values picked before ticking the box stay in the view model.
            if (_viewModel.StillWorking)
            {
                lbl_EndDateInfo.IsVisible = false;
                stack_EndDate.IsVisible = false;
            }
            else
            {
                lbl_EndDateInfo.IsVisible = true;
                stack_EndDate.IsVisible = true;
            }
        }
    }
}

#pragma warning restore 1591
