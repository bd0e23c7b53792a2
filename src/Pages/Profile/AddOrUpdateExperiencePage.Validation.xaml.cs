/*
 * Checks the add-or-update experience form and provides a layout helper and two bindable page
 * properties. RequiredControl reads the selections and texts held on _viewModel and checks each
 * field in a fixed order. For each field it either marks the picker or frame and shows the field's
 * error label, or resets both to the normal look. One error flag records whether any check failed
 * and also limits scrolling to the first required-field failure. IsCreatePage and ExperienceId
 * raise property-change notifications only when the value actually changes.
 */
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels.General;
using ApplicantApp.ViewModels;
using ApplicantApp.ViewModels.Profile.Experience;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
    public partial class AddOrUpdateExperiencePage : ContentPage
    {
        /// <summary>
        /// Each call rewrites the error state of every field, so an error from an earlier attempt
        /// disappears once the field is filled. Returns true only when no check failed.
        /// </summary>
        private bool RequiredControl()
        {
            // Any failed check sets this flag. Until it is set, a failure scrolls its field into
            // view, so later failures do not pull the view away from the first one.
            var error = false;
            if (_viewModel.SelectedWorkType == null)
            {
                picker_WorkType.PickerIsNotValid = true;
                lbl_WorkTypeError.Text = "Bu alanı doldurmalısın.";
                lbl_WorkTypeError.IsVisible = true;
                error = true;
                // The scroll is started but not awaited, so the remaining checks run while it
                // animates.
                scrool_Body.ScrollToAsync(lbl_WorkTypeInfo, ScrollToPosition.Start, true);
            }
            else
            {
                picker_WorkType.PickerIsNotValid = false;
                lbl_WorkTypeError.Text = string.Empty;
                lbl_WorkTypeError.IsVisible = false;
            }

            if (_viewModel.SelectedSector == null)
            {
                picker_Sector.PickerIsNotValid = true;
                lbl_SectorError.Text = "Bu alanı doldurmalısın.";
                lbl_SectorError.IsVisible = true;
                if (!error)
                {
                    scrool_Body.ScrollToAsync(lbl_SectorInfo, ScrollToPosition.Start, true);
                }

                error = true;
            }
            else
            {
                picker_Sector.PickerIsNotValid = false;
                lbl_SectorError.Text = string.Empty;
                lbl_SectorError.IsVisible = false;
            }

            // The company rule depends on the sector record whose Id matches SelectedSector in
            // OriginalSectors. A Normal sector requires a picked SelectedCompany and marks the
            // lookup frame. The other sector type checked below requires typed CompanyText and
            // marks the free-text frame. If no record matches, the company field is not required
            // at all.
            if (_viewModel.SelectedSector != null && _viewModel.OriginalSectors.Any(z => z.Id.Equals(_viewModel.SelectedSector.Value) && z.Type == SectorType.Normal) && _viewModel.SelectedCompany == null)
            {
                frame_LookupCompany.BorderColor = Statics.WelvetoRed;
                lbl_CompanyError.Text = "Bu alanı doldurmalısın.";
                lbl_CompanyError.IsVisible = true;
                if (!error)
                {
                    scrool_Body.ScrollToAsync(lbl_CompanyInfo, ScrollToPosition.Start, true);
                }

                error = true;
            }
            else if (_viewModel.SelectedSector != null && _viewModel.OriginalSectors.Any(z => z.Id.Equals(_viewModel.SelectedSector.Value) && z.Type == SectorType.IsBankasi) && string.IsNullOrEmpty(_viewModel.CompanyText))
            {
                // This branch marks the free-text frame, not the lookup frame, because this sector
                // type takes a typed company name.
                frame_Company.BorderColor = Statics.WelvetoRed;
                lbl_CompanyError.Text = "Bu alanı doldurmalısın.";
                lbl_CompanyError.IsVisible = true;
                if (!error)
                {
                    scrool_Body.ScrollToAsync(lbl_CompanyInfo, ScrollToPosition.Start, true);
                }

                error = true;
            }
            else
            {
                // Both company frames are reset because either one may have been marked on an
                // earlier call under a different sector.
                frame_Company.BorderColor = Color.Transparent;
                frame_LookupCompany.BorderColor = Color.Transparent;
                lbl_CompanyError.Text = string.Empty;
                lbl_CompanyError.IsVisible = false;
            }

            if (string.IsNullOrEmpty(_viewModel.DivisionText))
            {
                frame_Division.BorderColor = Statics.WelvetoRed;
                lbl_DivisionError.Text = "Bu alanı doldurmalısın.";
                lbl_DivisionError.IsVisible = true;
                if (!error)
                {
                    scrool_Body.ScrollToAsync(lbl_DivisionInfo, ScrollToPosition.Start, true);
                }

                error = true;
            }
            else
            {
                frame_Division.BorderColor = Color.Transparent;
                lbl_DivisionError.Text = string.Empty;
                lbl_DivisionError.IsVisible = false;
            }

            if (string.IsNullOrEmpty(_viewModel.TitleText))
            {
                frame_Title.BorderColor = Statics.WelvetoRed;
                lbl_TitleError.Text = "Bu alanı doldurmalısın.";
                lbl_TitleError.IsVisible = true;
                if (!error)
                {
                    scrool_Body.ScrollToAsync(lbl_TitleInfo, ScrollToPosition.Start, true);
                }

                error = true;
            }
            else
            {
                frame_Title.BorderColor = Color.Transparent;
                lbl_TitleError.Text = string.Empty;
                lbl_TitleError.IsVisible = false;
            }

            if (_viewModel.SelectedCountry == null)
            {
                picker_Country.PickerIsNotValid = true;
                lbl_CountryError.Text = "Bu alanı doldurmalısın.";
                lbl_CountryError.IsVisible = true;
                if (!error)
                {
                    scrool_Body.ScrollToAsync(lbl_CountryInfo, ScrollToPosition.Start, true);
                }

                error = true;
            }
            else
            {
                picker_Country.PickerIsNotValid = false;
                lbl_CountryError.Text = string.Empty;
                lbl_CountryError.IsVisible = false;
            }

            // City is required only when the selected country's Code is "TR". For every other
            // country, any city error is cleared.
            if (_viewModel.SelectedCountry != null && _viewModel.OriginalCountries.Any(z => z.Id.Equals(_viewModel.SelectedCountry.Value) && z.Code == "TR"))
            {
                if (_viewModel.SelectedCity == null)
                {
                    picker_City.PickerIsNotValid = true;
                    lbl_CityError.Text = "Bu alanı doldurmalısın.";
                    lbl_CityError.IsVisible = true;
                    if (!error)
                    {
                        scrool_Body.ScrollToAsync(lbl_CityInfo, ScrollToPosition.Start, true);
                    }

                    error = true;
                }
                else
                {
                    picker_City.PickerIsNotValid = false;
                    lbl_CityError.Text = string.Empty;
                    lbl_CityError.IsVisible = false;
                }
            }
            else
            {
                picker_City.PickerIsNotValid = false;
                lbl_CityError.Text = string.Empty;
                lbl_CityError.IsVisible = false;
            }

            // Start date counts as filled only when both month and year are chosen. Here only the
            // label is shown.
            if (_viewModel.SelectedStartDateMonth == null || _viewModel.SelectedStartDateYear == null)
            {
                lbl_StartDateError.Text = "Bu alanı doldurmalısın.";
                lbl_StartDateError.IsVisible = true;
                if (!error)
                {
                    scrool_Body.ScrollToAsync(lbl_StartDateInfo, ScrollToPosition.Start, true);
                }

                error = true;
            }
            else
            {
                picker_StartMonth.PickerIsNotValid = false;
                picker_StartYear.PickerIsNotValid = false;
                lbl_StartDateError.Text = string.Empty;
                lbl_StartDateError.IsVisible = false;
            }

            // End date is required only when StillWorking is false. Otherwise any end-date error
            // is cleared.
            if (_viewModel.StillWorking == false)
            {
                if (_viewModel.SelectedEndDateMonth == null || _viewModel.SelectedEndDateYear == null)
                {
                    lbl_EndDateError.Text = "Bu alanı doldurmalısın.";
                    lbl_EndDateError.IsVisible = true;
                    if (!error)
                    {
                        scrool_Body.ScrollToAsync(lbl_EndDateInfo, ScrollToPosition.Start, true);
                    }

                    error = true;
                }
                else
                {
                    picker_EndMonth.PickerIsNotValid = false;
                    picker_EndYear.PickerIsNotValid = false;
                    lbl_EndDateError.Text = string.Empty;
                    lbl_EndDateError.IsVisible = false;
                }
            }
            else
            {
                picker_EndMonth.PickerIsNotValid = false;
                picker_EndYear.PickerIsNotValid = false;
                lbl_EndDateError.Text = string.Empty;
                lbl_EndDateError.IsVisible = false;
            }

            // This ordering check runs whenever all four date parts are set, even when
            // StillWorking is true and stale end values remain. If an end part is missing, the
            // check is skipped and the required-field message above stays.
            if (_viewModel.SelectedStartDateMonth != null && _viewModel.SelectedStartDateYear != null && _viewModel.SelectedEndDateMonth != null && _viewModel.SelectedEndDateYear != null)
            {
                // The day is fixed to 1, so only month and year are compared. For example, start
                // 6/2020 and end 12/2019 give 2020-06-01 and 2019-12-01, so end is earlier and the
                // check fails. Month values must be 1 to 12, or the DateTime constructor throws.
                var start = new DateTime(_viewModel.SelectedStartDateYear.Value, _viewModel.SelectedStartDateMonth.Value, 1);
                var end = new DateTime(_viewModel.SelectedEndDateYear.Value, _viewModel.SelectedEndDateMonth.Value, 1);
                // An end in the same month as the start gives equal dates and passes.
                if (end < start)
                {
                    // This message replaces whatever end-date text was set above. This failure
                    // does not scroll the view.
                    lbl_EndDateError.Text = "Bitiş tarihi başlangıç tarihinden büyük olamaz.";
                    lbl_EndDateError.IsVisible = true;
                    error = true;
                }
                else
                {
                    lbl_EndDateError.Text = string.Empty;
                    lbl_EndDateError.IsVisible = false;
                    picker_EndMonth.PickerIsNotValid = false;
                    picker_EndYear.PickerIsNotValid = false;
                }
            }

            // The flag is inverted, so a true result means the form may be submitted.
            return !error;
        }

        private void Handle_Focused(object sender, FocusEventArgs e)
        {
        }

        /// <summary>
        /// On focus, the scroll body slides up 100 units over 1000 ms on iOS and Android. Otherwise
        /// it slides back to 0. On any other platform it is not moved.
        /// </summary>
        private void SetLayoutPosition(bool onFocus)
        {
            if (onFocus)
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    scrool_Body.TranslateTo(0.0, -100.0, 1000);
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    scrool_Body.TranslateTo(0.0, -100.0, 1000);
                }
            }
            else
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    scrool_Body.TranslateTo(0.0, 0.0, 1000);
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    scrool_Body.TranslateTo(0.0, 0.0, 1000);
                }
            }
        }

        /// <summary>
        /// Backed by evz. Setting the same value returns early, so bindings are not notified again.
        /// </summary>
        public bool IsCreatePage
        {
            get { return evz; }
            set
            {
                if (evz == value)
                {
                    return;
                }

                this.evz = value;
                OnPropertyChanged("IsCreatePage");
            }
        }

        /// <summary>
        /// Backed by ewa. Like IsCreatePage, it raises PropertyChanged only on a real change,
        /// compared with Guid equality.
        /// </summary>
        public Guid ExperienceId
        {
            get { return ewa; }
            set
            {
                if (ewa == value)
                {
                    return;
                }

                this.ewa = value;
                OnPropertyChanged("ExperienceId");
            }
        }
    }
}
