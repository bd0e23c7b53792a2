/*
 * Backs a page where an applicant picks a military status and, for a delayed status, the month and
 * year of the delay. The constructor fills the three picker lists in the background.
 * GetMilitaryStatus loads the stored status from the API into ApplicantMilitaryStatus.
 * UpdateMilitaryStatus builds a request from the three Selected values and sends it. Both API
 * methods deserialize the body and check the same error fields in the same order, showing the
 * first error found.
 */
using ApplicantApp.Constants;
using ApplicantApp.Models;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels;
using ApplicantApp.Services.ApiModels.Profile.GeneralInfo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// Holds the picker lists, the loaded status and the user's current selections; the code here
    /// reads the selections but never writes them.
    /// </summary>
    public class AddOrUpdateMilitaryStatusPageViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Assigned only by GetMilitaryStatus, and only when the response reports success with no
        /// base or model-state error; otherwise it keeps its previous value.
        /// </summary>
        GetApplicantMilitaryStatusResponseModel _applicantMilitaryStatus;

        public GetApplicantMilitaryStatusResponseModel ApplicantMilitaryStatus
        {
            get { return _applicantMilitaryStatus; }
            set { Set(ref _applicantMilitaryStatus, value, () => ApplicantMilitaryStatus); }
        }

        List<IPicker> _militaryStatuses;
        public List<IPicker> MilitaryStatuses
        {
            get { return _militaryStatuses; }
            set { Set(ref _militaryStatuses, value, () => MilitaryStatuses); }
        }

        List<IPicker> _months;
        public List<IPicker> Months
        {
            get { return _months; }
            set { Set(ref _months, value, () => Months); }
        }

        List<IPicker> _years;
        public List<IPicker> Years
        {
            get { return _years; }
            set { Set(ref _years, value, () => Years); }
        }

        ICommand _getMonthAndYearAndMilitaryStatus;
        public ICommand GetMonthAndYearAndMilitaryStatusCommand
        {
            get { return _getMonthAndYearAndMilitaryStatus; }
            set { Set(ref _getMonthAndYearAndMilitaryStatus, value, () => GetMonthAndYearAndMilitaryStatusCommand); }
        }

        /// <summary>
        /// Nullable because nothing is picked at first; UpdateMilitaryStatus needs a value here
        /// before it is called.
        /// </summary>
        MilitaryStatus? _selectedMilitaryStatus;
        public MilitaryStatus? SelectedMilitaryStatus
        {
            get { return _selectedMilitaryStatus; }
            set { Set(ref _selectedMilitaryStatus, value, () => SelectedMilitaryStatus); }
        }

        /// <summary>
        /// Sent only when SelectedMilitaryStatus is Delayed, and expected to be one of the Months
        /// values 1 to 12.
        /// </summary>
        int? _selectedMonth;
        public int? SelectedMonth
        {
            get { return _selectedMonth; }
            set { Set(ref _selectedMonth, value, () => SelectedMonth); }
        }

        int? _selectedYear;
        public int? SelectedYear
        {
            get { return _selectedYear; }
            set { Set(ref _selectedYear, value, () => SelectedYear); }
        }


        #endregion

        /// <summary>
        /// The population task is started but not awaited, so the constructor returns before
        /// MilitaryStatuses, Months and Years are assigned, and they are assigned from a pool
        /// thread.
        /// </summary>
        public AddOrUpdateMilitaryStatusPageViewModel()
        {
            Task.Run(async () =>
            {
                await GetMonthAndYearAndMilitaryStatus();
            });
        }
        public async Task GetMilitaryStatus()
        {
            await Task.Run(async () =>
            {
                var response = await ApiManager.GetApplicantMilitaryStatus();

                // A non-success HTTP status falls through with no message shown, leaving
                // ApplicantMilitaryStatus unchanged.
                if (response.IsSuccessStatusCode)
                {
                    var resultResponse = await response.Content.ReadAsStringAsync();

                    var militaryStatus = await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject
                        < GetApplicantMilitaryStatusResponseModel>(resultResponse);
                    });

                    // Checks run in order. An Error status or any non-empty BaseErrorMessage wins,
                    // even when the status is Success. Next comes the first message of the first
                    // model-state entry, and only then is the result stored. A response that is
                    // neither Error nor Success and carries no errors is ignored.
                    if (militaryStatus.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(militaryStatus.BaseErrorMessage))
                        ShowErrorMessage(militaryStatus.BaseErrorMessage);

                    else if (militaryStatus.ModelStateErrors != null && militaryStatus.ModelStateErrors.Any())
                        ShowErrorMessage(militaryStatus.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());

                    else if (militaryStatus.BaseResponseModelStatus == BaseResponseModelStatus.Success)
                        ApplicantMilitaryStatus = militaryStatus;
                }
            });
        }
        private async Task GetMonthAndYearAndMilitaryStatus()
        {
            await Task.Run(() =>
            {
                // Each list is assigned to its property first and then filled in place through the
                // getter.
                MilitaryStatuses = new List<IPicker>();
                MilitaryStatuses.Add(new PickerItemModel<MilitaryStatus>
                {
                    Value = MilitaryStatus.Exempted,
                    Text = AppResources.Exempted
                });
                MilitaryStatuses.Add(new PickerItemModel<MilitaryStatus>
                {
                    Value = MilitaryStatus.Delayed,
                    Text = AppResources.Delayed
                });
                MilitaryStatuses.Add(new PickerItemModel<MilitaryStatus>
                {
                    Value = MilitaryStatus.Demobilized,
                    Text = AppResources.Demobilized
                });

                // Month values are calendar numbers 1 to 12, the same numbers UpdateMilitaryStatus
                // sends as MilitaryDelayMonth.
                Months = new List<IPicker>();
                Months.Add(new PickerItemModel<int>
                {
                    Text = AppResources.January,
                    Value = 1
                });
                Months.Add(new PickerItemModel<int>
                {
                    Text = AppResources.February,
                    Value = 2
                });
                Months.Add(new PickerItemModel<int>
                {
                    Text = AppResources.March,
                    Value = 3
                });
                Months.Add(new PickerItemModel<int>
                {
                    Text = AppResources.April,
                    Value = 4
                });
                Months.Add(new PickerItemModel<int>
                {
                    Text = AppResources.May,
                    Value = 5
                });
                Months.Add(new PickerItemModel<int>
                {
                    Text = AppResources.June,
                    Value = 6
                });
                Months.Add(new PickerItemModel<int>
                {
                    Text = AppResources.July,
                    Value = 7
                });
                Months.Add(new PickerItemModel<int>
                {
                    Text = AppResources.August,
                    Value = 8
                });
                Months.Add(new PickerItemModel<int>
                {
                    Text = AppResources.September,
                    Value = 9
                });
                Months.Add(new PickerItemModel<int>
                {
                    Text = AppResources.October,
                    Value = 10
                });
                Months.Add(new PickerItemModel<int>
                {
                    Text = AppResources.November,
                    Value = 11
                });
                Months.Add(new PickerItemModel<int>
                {
                    Text = AppResources.December,
                    Value = 12
                });


                Years = new List<IPicker>();
                // Counts down from five years ahead to the current year inclusive. For a current
                // year Y the list is Y+5, Y+4, down to Y: six entries, latest first, with no past
                // years offered.
                for (int i = DateTime.Now.AddYears(5).Year; i >= DateTime.Now.Year; i--)
                {
                    Years.Add(new PickerItemModel<int>
                    {
                        Text = i.ToString(),
                        Value = i
                    });
                }
            });
        }
        public async Task<bool> UpdateMilitaryStatus()
        {
            return await Task.Run(async () =>
            {
                var request = new UpdateApplicantMilitaryStatusRequestModel();

                // Month and year are sent only for Delayed; for Exempted or Demobilized both go as
                // null, even if the pickers still hold earlier choices.
                request.MilitaryDelayMonth = SelectedMilitaryStatus == MilitaryStatus.Delayed ? SelectedMonth : null;
                // Reading Value on a null nullable throws InvalidOperationException, so a status
                // must be selected before this method runs; the enum is sent as its integer value.
                request.MilitaryStatus = (int)SelectedMilitaryStatus.Value;
                request.MilitaryDelayYear = SelectedMilitaryStatus == MilitaryStatus.Delayed ? SelectedYear : null;

                var response = await ApiManager.UpdateApplicantMilitaryStatus(request);

                // Returns true only when the HTTP call succeeds and neither the base error fields
                // nor model-state errors are set. Unlike GetMilitaryStatus, a body whose status is
                // not Success still counts as success if it carries no errors.
                if (response.IsSuccessStatusCode)
                {
                    var resultResponse = await response.Content.ReadAsStringAsync();

                    var militaryStatus = await Task.Run(() =>
                    {
                        return JsonConvert
                               .DeserializeObject<UpdateApplicantMilitaryStatusResponseModel>(resultResponse);
                    });

                    if (militaryStatus.BaseResponseModelStatus == BaseResponseModelStatus.Error || !string.IsNullOrEmpty(militaryStatus.BaseErrorMessage))
                    {
                        ShowErrorMessage(militaryStatus.BaseErrorMessage);
                        return false;
                    }
                    else if (militaryStatus.ModelStateErrors != null && militaryStatus.ModelStateErrors.Any())
                    {
                        // Only the first message of the first model-state entry is shown; any
                        // further entries are dropped.
                        ShowErrorMessage(militaryStatus.ModelStateErrors.FirstOrDefault().Value.FirstOrDefault());
                        return false;
                    }

                    return true;
                }

                // A non-success HTTP status yields false without showing any message, so the
                // caller gets no text to explain the failure.
                return false;
            });
        }
    }
}
