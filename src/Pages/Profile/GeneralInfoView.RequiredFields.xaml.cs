/*
 * Holds the required-field checks, error display and dynamically built rows of the applicant's
 * general-info view, all reading and writing state on the shared _viewModel. The Check methods
 * only report whether the view model holds a value, and the matching Set error methods only reveal
 * labels and red borders, so a caller pairs each check with its setter. The Fill methods clear a
 * container and rebuild it from view model state. The remove and delete taps first check IsBusy,
 * then run a view model operation through Run, and change the layout only when Run returns true.
 */
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using ApplicantApp.ViewModels.Profile;
using FFImageLoading.Svg.Forms;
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
        /// Removes one disability reason. A non-null item means a listed reason; otherwise
        /// FreeTextItem names a free-text reason. The matching list is replaced by a filtered copy
        /// before the change is saved.
        /// </summary>
        async void HandicappedReason_Tapped(LookupItemModel item, string FreeTextItem, StackLayout mainStack)
        {
            // Ignores taps while another operation is running, so that two save requests do not
            // overlap.
            if (_viewModel.IsBusy)
                return;

            if (item != null)
            {
                // Filters on Value, so every listed entry sharing that value is dropped, not just
                // the first.
                _viewModel.HandicappedReasonList = _viewModel.HandicappedReasonList.Where(x => x.Value != item.Value).ToList();
            }
            else
            {
                // The comparison is exact and case-sensitive. Duplicate free-text entries with the
                // same text are all removed together.
                _viewModel.HandicappedOtherReasonList = _viewModel.HandicappedOtherReasonList.Where(x => !string.Equals(x, FreeTextItem)).ToList();
            }

            // Saves the already-filtered lists. The tag stays on screen unless Run reports
            // success.
            bool isSuccess = await _viewModel.Run(_viewModel.ModifyApplicantHandicapped(), true, false, null);
            if (isSuccess)
            {
                // mainStack is the same instance that GenerateHandicappedReasonViewItem added to
                // the flex layout, so Remove finds that exact child.
                flex_SelectedDisabledItems.Children.Remove(mainStack);
            }
        }

        /// <summary>
        /// Both message helpers just forward to the view model, so the view shares its way of
        /// showing messages.
        /// </summary>
        void ShowErrorMessage(string message)
        {
            _viewModel.ShowErrorMessage(message);
        }

        void ShowAlertMessage(string message)
        {
            _viewModel.ShowAlertMessage(message);
        }

        #region Required fields
        public bool CheckApplicantHasCity()
        {
            // A null city and Guid.Empty both count as missing.
            return _viewModel.SelectedCity.HasValue && _viewModel.SelectedCity != Guid.Empty;
        }

        public bool CheckApplicantHasDistrict()
        {
            // Same rule as the city check: null or Guid.Empty means no district.
            return _viewModel.SelectedDistrict.HasValue && _viewModel.SelectedDistrict != Guid.Empty;
        }

        /// <summary>
        /// At least one listed or free-text disability reason.
        /// </summary>
        public bool CheckApplicantHasHandicapped()
        {
            // A null list counts as empty. One entry in either list is enough to pass.
            return (_viewModel.HandicappedReasonList != null && _viewModel.HandicappedReasonList.Any())
                || (_viewModel.HandicappedOtherReasonList != null && _viewModel.HandicappedOtherReasonList.Any());
        }

        public bool CheckApplicantHasHandicappedPercent()
        {
            // Any value, including 0, passes. Only null fails.
            return _viewModel.HandicappedPercent.HasValue;
        }

        public void SetMobilePhoneError()
        {
            // Only shows the error. Nothing in this code hides the mobile phone error again.
            lbl_MobilePhoneError.IsVisible = true;
            frame_MobilePhone.BorderColor = Statics.WelvetoRed;
        }

        public void SetCityError()
        {
            lbl_CityError.IsVisible = true;
            // PickerIsNotValid marks the city picker itself, in addition to showing the label.
            picker_City.PickerIsNotValid = true;
        }

        public void SetDistrictError()
        {
            lbl_DistrictError.IsVisible = true;
            picker_District.PickerIsNotValid = true;
        }

        public void SetApplicantHandicappepError()
        {
            // Unlike the other setters, this one sets no border, because the disability section
            // has only a label.
            lbl_AddDisabledError.IsVisible = true;
        }

        public void SetHandicappedPercentError()
        {
            lbl_HandicappedPercentError.IsVisible = true;
            frame_AddHandicappedPercentage.BorderColor = Statics.WelvetoRed;
        }

        /// <summary>
        /// The last element of the view, for scrolling to the disability errors.
        /// </summary>
        public Element GetLastElement()
        {
            return lbl_HandicappedPercentError;
        }

        void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clears the percent error as soon as any text is present. It does not check that the
            // text is a number, and clearing the field does not bring the error back.
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                lbl_HandicappedPercentError.IsVisible = false;
                frame_AddHandicappedPercentage.BorderColor = Color.Transparent;
            }
        }
        #endregion

        #region Fill
        /// <summary>
        /// Shows the applicant's photo with a delete icon in place of the upload button.
        /// </summary>
        void FillProfilePhoto()
        {
            // Clearing first keeps repeated calls from stacking several photos.
            stack_ProfilePhoto.Children.Clear();
            stack_ProfilePhoto.IsVisible = true;
            frame_UploadProfileImage.IsVisible = false;

            var stack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Padding = 0, Margin = 0 };
            stack.Children.Add(new CachedImage
            {
                WidthRequest = 60,
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = string.IsNullOrEmpty(App.ApplicantImageBase64) ? SvgImageSource.FromFile("ic_person_white.svg") : App.ApplicantImageBase64.Base64ImagePrefix(),
                Transformations = { new CircleTransformation { BorderSize = 12, BorderHexColor = "#ee3124" } }
            });

            // In read-only mode no delete icon is added, so the photo cannot be removed from here.
            if (!IsCVReadOnly)
            {
                var deleteImage = new SvgCachedImage { Source = SvgImageSource.FromFile("ic_close.svg"), WidthRequest = 16, VerticalOptions = LayoutOptions.Center };
                var deleteTapped = new TapGestureRecognizer();
                deleteTapped.Tapped += async (s, e) =>
                {
                    // The IsBusy check and the awaited Run both have to pass before the photo row
                    // is hidden and the upload frame comes back.
                    if (!_viewModel.IsBusy && await _viewModel.Run(_viewModel.DeleteApplicantProfilePhoto()))
                    {
                        stack_ProfilePhoto.Children.Clear();
                        stack_ProfilePhoto.IsVisible = false;
                        frame_UploadProfileImage.IsVisible = true;
                        // Also hides the uploaded-picture label, which the CV delete path does not
                        // touch.
                        Label_UploadedPicture.IsVisible = false;
                    }
                };
                deleteImage.GestureRecognizers.Add(deleteTapped);
                stack.Children.Add(deleteImage);
            }
            stack_ProfilePhoto.Children.Add(stack);
        }

        /// <summary>
        /// Shows the uploaded CV's name with a delete icon in place of the upload button.
        /// </summary>
        void FillDocument()
        {
            stack_Document.Children.Clear();
            stack_Document.IsVisible = true;
            frame_UploadCVDocument.IsVisible = false;

            var stack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Padding = 0, Margin = 0 };
            // TailTruncation keeps a long file name on one line beside the delete icon.
            stack.Children.Add(new Label
            {
                Text = _viewModel.FileName,
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            });

            if (!IsCVReadOnly)
            {
                var deleteImage = new SvgCachedImage { Source = SvgImageSource.FromFile("ic_close.svg"), WidthRequest = 16, VerticalOptions = LayoutOptions.Center };
                var deleteTapped = new TapGestureRecognizer();
                deleteTapped.Tapped += async (s, e) =>
                {
                    if (!_viewModel.IsBusy && await _viewModel.Run(_viewModel.DeleteApplicantCV()))
                    {
                        // After a successful delete, AnnotationId is reset to Guid.Empty, so the
                        // view model no longer points at the removed CV.
                        _viewModel.AnnotationId = Guid.Empty;
                        stack_Document.Children.Clear();
                        stack_Document.IsVisible = false;
                        frame_UploadCVDocument.IsVisible = true;
                    }
                };
                deleteImage.GestureRecognizers.Add(deleteTapped);
                stack.Children.Add(deleteImage);
            }
            stack_Document.Children.Add(stack);
        }

        /// <summary>
        /// One tag per listed and free-text disability reason; each tag's close icon removes it.
        /// </summary>
        void FillHandicappedReasons()
        {
            // Rebuilds every tag from scratch: listed reasons first, then free-text ones. Either
            // list may be null.
            flex_SelectedDisabledItems.Children.Clear();
            if (_viewModel.HandicappedReasonList != null)
                foreach (var item in _viewModel.HandicappedReasonList)
                    flex_SelectedDisabledItems.Children.Add(GenerateHandicappedReasonViewItem(item, null));

            if (_viewModel.HandicappedOtherReasonList != null)
                foreach (var item in _viewModel.HandicappedOtherReasonList)
                    flex_SelectedDisabledItems.Children.Add(GenerateHandicappedReasonViewItem(null, item));
        }

        /// <summary>
        /// Expects exactly one of item or FreeTextItem to be meaningful. When item is non-null its
        /// Text is shown and FreeTextItem is ignored.
        /// </summary>
        View GenerateHandicappedReasonViewItem(LookupItemModel item, string FreeTextItem)
        {
            // The outer stack is the element returned and later removed, so the tap handler
            // receives this object rather than the inner frame.
            var mainStack = new StackLayout { Padding = 0, Spacing = 0, Margin = new Thickness(0, 10, 10, 0) };
            var frame = new Frame { HasShadow = false, Padding = 0, Margin = 0, CornerRadius = 5, IsClippedToBounds = true };
            mainStack.Children.Add(frame);

            var stack = new StackLayout
            {
                Padding = new Thickness(20, 10, 10, 10),
                Spacing = 0,
                BackgroundColor = Statics.WelvetoWrapItemBackgroundGray,
                Orientation = StackOrientation.Horizontal,
                Margin = 0
            };
            frame.Content = stack;

            stack.Children.Add(new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                TextColor = Statics.WelvetoFontDarkGray,
                Text = item != null ? item.Text : FreeTextItem,
                LineBreakMode = LineBreakMode.TailTruncation
            });

            // Read-only views show tags without a close icon, so reasons cannot be removed.
            if (!IsCVReadOnly)
            {
                var image = new SvgCachedImage
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    Source = SvgImageSource.FromFile("ic_close.svg"),
                    WidthRequest = 16,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                var tapped = new TapGestureRecognizer();
                // The lambda captures this tag's item, text and mainStack, so each close icon
                // removes only its own reason.
                tapped.Tapped += (sender, e) => HandicappedReason_Tapped(item, FreeTextItem, mainStack);
                image.GestureRecognizers.Add(tapped);
                stack.Children.Add(image);
            }
            return mainStack;
        }

        /// <summary>
        /// The saved military status; tapping it opens the page that changes it.
        /// </summary>
        View GenerateMilitaryStatus()
        {
            // Reads ApplicantMilitaryStatus.MilitaryStatusText directly, so
            // ApplicantMilitaryStatus must be set before this is called.
            var frame = new Frame { HasShadow = false, Padding = 0, IsClippedToBounds = true, Margin = 0, CornerRadius = 5 };
            var stack = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 15), Spacing = 0, Margin = 0, BackgroundColor = Color.FromHex("#f5f5f5") };
            frame.Content = stack;

            stack.Children.Add(new Label
            {
                Text = _viewModel.ApplicantMilitaryStatus.MilitaryStatusText,
                TextColor = Color.FromHex("#cc000000"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16
            });

            if (!IsCVReadOnly)
            {
                var editImage = new SvgCachedImage { Source = SvgImageSource.FromFile("ic_edit.svg"), WidthRequest = 16, VerticalOptions = LayoutOptions.Center };
                var editTapped = new TapGestureRecognizer();
                editTapped.Tapped += (s, e) =>
                {
                    // IsPagePopuped blocks further pushes while the edit page is open, so quick
                    // repeated taps open only one modal. It is not reset in this code.
                    if (!IsPagePopuped)
                    {
                        IsPagePopuped = true;
                        // The push is not awaited. Setting the flag just before it is what stops a
                        // second tap from opening another page.
                        Navigation.PushModalAsync(new AddOrUpdateMilitaryStatusPage());
                    }
                };
                editImage.GestureRecognizers.Add(editTapped);
                stack.Children.Add(editImage);
            }
            return frame;
        }
        #endregion
    }
}
