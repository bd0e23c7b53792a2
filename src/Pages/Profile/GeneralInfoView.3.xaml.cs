using ApplicantApp.ViewModels.Profile;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ApplicantApp.ViewModels;
using System.Collections.Generic;
using Plugin.Share.Abstractions;

namespace ApplicantApp.Pages.Profile
{
    public partial class GeneralInfoView : ContentView
    {
        /// <summary>
        /// Removes one disability reason tag. A non-null item means a listed reason; a null item
        /// means the free-text reason in FreeTextItem. mainStack is the tag that is removed only
        /// after a successful save.
        /// </summary>
        async void HandicappedReason_Tapped(LookupItemModel item, string FreeTextItem, StackLayout mainStack)
        {
            if (_viewModel.IsBusy)
                return;

            if (item != null)
            {
                // Filtering by Value drops every entry with that value, and assigning a new list
                // replaces the property instead of changing it in place.
                _viewModel.HandicappedReasonList = _viewModel.HandicappedReasonList.Where(x => x.Value != item.Value).ToList();
            }
            else
            {
                _viewModel.HandicappedOtherReasonList = _viewModel.HandicappedOtherReasonList.Where(x => !string.Equals(x, FreeTextItem)).ToList();
            }

            bool isSuccess = await _viewModel.Run(_viewModel.ModifyApplicantHandicapped(), true, false, null);
            if (isSuccess)
            {
                // The tag stays on screen when the save fails, even though the reason was already
                // removed from the list above.
                flex_SelectedDisabledItems.Children.Remove(mainStack);
            }
        }
    }
}
