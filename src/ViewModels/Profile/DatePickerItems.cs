using System.Collections.Generic;
using System.Linq;
using ApplicantApp.Models;
using ApplicantApp.Resources;

namespace ApplicantApp.ViewModels.Profile
{
    /// <summary>
    /// Month and year items for the date pickers of the profile forms, valued 1-12 and by year.
    /// </summary>
    static class DatePickerItems
    {
        public static List<IPicker> Months(int lastMonth = 12)
        {
            var names = new[] { AppResources.January, AppResources.February, AppResources.March, AppResources.April, AppResources.May, AppResources.June,
                AppResources.July, AppResources.August, AppResources.September, AppResources.October, AppResources.November, AppResources.December };
            return names.Take(lastMonth).Select((name, i) => (IPicker)new PickerItemModel<int> { Text = name, Value = i + 1 }).ToList();
        }

        /// <summary>
        /// Years from first down to last.
        /// </summary>
        public static List<IPicker> Years(int first, int last)
        {
            return Enumerable.Range(last, first - last + 1).Reverse().Select(year => (IPicker)new PickerItemModel<int> { Text = year.ToString(), Value = year }).ToList();
        }
    }
}
