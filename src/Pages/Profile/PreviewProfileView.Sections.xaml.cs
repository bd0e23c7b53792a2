/*
 * Builds the detail sections of an applicant profile preview in code and places them into
 * containers declared in the XAML part of this partial view. Each Fill method reads data from
 * _viewModel (the applicant profile) or _viewModelEvaluation (evaluation details), makes its
 * section visible, and adds views made by a matching Generate method. The Generate methods only
 * build and return views and touch no shared state, so the Fill methods own all changes to the
 * page's containers. The Fill methods read the view models without checking them, so those objects
 * must be loaded before any Fill call. Two properties raise change notifications, and a pair of
 * methods expose an approval error label.
 */
using ApplicantApp.Constants;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels.Profile.Competence;
using ApplicantApp.Services.ApiModels.Profile.Preview;
using ApplicantApp.Services.ApiModels.Timeline.Evaluation;
using ApplicantApp.ViewModels.ApplicationProcess;
using ApplicantApp.ViewModels.Profile;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
    public partial class PreviewProfileView : ContentView
    {
        /// <summary>
        /// Backing field for FromApplicationProcess.
        /// </summary>
        private bool fqh;
        /// <summary>
        /// Backing field for ApplicationId.
        /// </summary>
        private Guid fqi;

        public bool FromApplicationProcess
        {
            get => fqh;
            // Assigning the current value again raises no PropertyChanged, so bindings are
            // notified only on a real change.
            set
            {
                if (fqh != value)
                {
                    fqh = value;
                    OnPropertyChanged("FromApplicationProcess");
                }
            }
        }


        public Guid ApplicationId
        {
            get => fqi;
            // Raises PropertyChanged only when the Guid differs from the stored one.
            set
            {
                if (fqi != value)
                {
                    fqi = value;
                    OnPropertyChanged("ApplicationId");
                }
            }
        }

        /// <summary>
        /// Returns a white vertical stack of three labels. Line1 is bold and dark at size 16, and
        /// Line2 and Line3 are gray at size 14. The 20-unit bottom padding separates one entry from
        /// the next.
        /// </summary>
        private View GenerateApplicantLanguageListViewItem(ApplicantLanguageItemModel item)
        {
            var stack = new StackLayout { Spacing = 0, Padding = new Thickness(0, 0, 0, 20), BackgroundColor = Color.White, Margin = new Thickness(0) };

            var line1Label = new Label
            {
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Statics.WelvetoFontDarkGray,
                Text = item.Line1

            };
            stack.Children.Add(line1Label);

            var line2Label = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line2
            };
            stack.Children.Add(line2Label);

            var line3Label = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line3
            };
            stack.Children.Add(line3Label);

            return stack;
        }
        /// <summary>
        /// Fills two parts of the competence section independently. If a list is null or empty,
        /// that part is left exactly as it was, with neither its visibility nor its contents
        /// changed.
        /// </summary>
        private void FillQualificationsAndCertifications()
        {
            if (_viewModel.ApplicantProfile.Qualifications != null && _viewModel.ApplicantProfile.Qualifications.Any())
            {
                stack_Qualifications.IsVisible = true;
                // Clears the old chips first, so calling this again replaces the qualification
                // items instead of adding duplicates.
                flex_SelectedQualificationsItems.Children.Clear();
                foreach (var qualification in _viewModel.ApplicantProfile.Qualifications)
                {
                    flex_SelectedQualificationsItems.Children.Add(GenerateApplicantQualificationsViewItem(qualification));
                }
            }
            if (_viewModel.ApplicantProfile.Certifications != null && _viewModel.ApplicantProfile.Certifications.Any())
            {
                lbl_Certifications.IsVisible = true;
                // Certifications are shown as one comma-separated line rather than as separate
                // views. For example, two entries A and B become "A, B".
                lbl_Certifications.Text = string.Join(", ", _viewModel.ApplicantProfile.Certifications);
            }
        }
        /// <summary>
        /// Builds one qualification chip: a rounded frame around a horizontal gray stack that holds
        /// the name and then a score marker. The 10-unit right and bottom margin spaces chips from
        /// each other.
        /// </summary>
        private View GenerateApplicantQualificationsViewItem(ProfileQualification item)
        {
            var stack_Parent = new StackLayout { Spacing = 0, Padding = 0, Margin = new Thickness(0, 0, 10, 10) };
            var frame_OuterFrame = new Frame { HasShadow = false, Padding = 0, Margin = 0, CornerRadius = 5, IsClippedToBounds = true };
            stack_Parent.Children.Add(frame_OuterFrame);

            var stack_Inner = new StackLayout { BackgroundColor = Statics.WelvetoWrapItemBackgroundGray, Padding = new Thickness(20, 10, 10, 10), Orientation = StackOrientation.Horizontal, Spacing = 0, Margin = 0 };
            frame_OuterFrame.Content = stack_Inner;

            var item_NameLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation, VerticalOptions = LayoutOptions.Center, FontSize = 14, TextColor = Statics.WelvetoFontDarkGray, Text = item.Name };
            stack_Inner.Children.Add(item_NameLabel);

            // A null score adds no marker at all, so only the name is shown.
            if (item.Score != null)
            {
                // A positive score adds one star per whole unit, because the loop runs while i is
                // at most the score. For example, 3 gives three stars, and 2.5 gives two stars
                // because i = 3 exceeds 2.5.
                if (item.Score > 0M)
                {
                    for (var i = 1; i <= item.Score.Value; i++)
                    {
                        var star = new FFImageLoading.Svg.Forms.SvgCachedImage { Margin = new Thickness(10, 0, 0, 0), Source = "ic_star_red.svg", WidthRequest = 16, VerticalOptions = LayoutOptions.Start };
                        stack_Inner.Children.Add(star);
                    }
                }
                else
                {
                    var item_unknown = new Label { Margin = new Thickness(10, 0, 0, 0), Padding = new Thickness(10, 5), LineBreakMode = LineBreakMode.TailTruncation, VerticalOptions = LayoutOptions.Center, FontSize = 10, TextColor = Statics.WelvetoWhite, BackgroundColor = Statics.WelvetoRed, Text = "Bilmiyorum" };
                    stack_Inner.Children.Add(item_unknown);
                }
            }

            // Wraps the chip in a one-cell grid whose column is Auto-sized, so the chip takes the
            // width of its own content inside the parent container.
            return new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Star }
                    },
                ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                Children =
                    {
                        {stack_Parent,0,0}
                    }
            };
        }
        /// <summary>
        /// Shows the section and grid even when no reasons exist. The reasons label is only
        /// revealed when at least one reason is present, but the percentage text is always set.
        /// </summary>
        private void FillHandicappedReasons()
        {
            stack_HandicappedReasons.IsVisible = true;
            grid_HandicappedReasons.IsVisible = true;
            // Merges the listed reasons and the other reasons into one list, listed reasons first.
            // Either source may be null or empty and is then skipped.
            var allReasons = new System.Collections.Generic.List<string>();
            if (_viewModel.ApplicantProfile.HandicappedReasonList != null && _viewModel.ApplicantProfile.HandicappedReasonList.Any())
            {
                allReasons.AddRange(_viewModel.ApplicantProfile.HandicappedReasonList);
            }
            if (_viewModel.ApplicantProfile.HandicappedOtherReason != null && _viewModel.ApplicantProfile.HandicappedOtherReason.Any())
            {
                allReasons.AddRange(_viewModel.ApplicantProfile.HandicappedOtherReason);
            }
            if (allReasons != null && allReasons.Any())
            {
                lbl_HandicappedReasons.IsVisible = true;
                // For example, listed reasons X and Y plus the other reason Z are shown as "X, Y,
                // Z".
                lbl_HandicappedReasons.Text = string.Join(", ", allReasons);
            }
            // The percentage is shown with its default ToString formatting.
            lbl_HandicappedPercentage.Text = _viewModel.ApplicantProfile.HandicappedPercentage.ToString();
        }
        private void FillEmergencyContact()
        {
            // Clears the container before adding, so repeated calls leave exactly one contact
            // card.
            stack_EmergencyContact.Children.Clear();
            stack_AddEmergencyContact.IsVisible = true;
            // The full name is the first name and surname joined by a space. A null part
            // concatenates as empty, so a missing surname leaves a trailing space.
            stack_EmergencyContact.Children.Add(
             GenerateEmergencyContactItem(_viewModelEvaluation.EmergencyContactResponseModel.EmergencyName + " " + _viewModelEvaluation.EmergencyContactResponseModel.EmergencySurname, _viewModelEvaluation.EmergencyContactResponseModel.EmergencyPhoneNumberText, _viewModelEvaluation.EmergencyContactResponseModel.EmergencyRelationLevel));

        }
        /// <summary>
        /// Builds a rounded light-gray card with the name on a horizontal first line, then the
        /// phone and relation level as gray lines below it.
        /// </summary>
        private Frame GenerateEmergencyContactItem(string fullName, string phone, string relationLevel)
        {
            var frame = new Frame { HasShadow = false, Padding = 0, IsClippedToBounds = true, Margin = new Thickness(0, 0, 0, 20), CornerRadius = 5 };

            var stack = new StackLayout { Padding = new Thickness(10, 15), Spacing = 0, Margin = 0, BackgroundColor = Color.FromHex("#f5f5f5") };
            frame.Content = stack;

            var firstLine = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Padding = 0, Margin = 0 };
            stack.Children.Add(firstLine);

            // The name sits in its own horizontal stack with StartAndExpand, which leaves room at
            // the line's end for more views.
            var stackFirstLineLabel = new Label { Text = fullName, TextColor = Color.FromHex("#cc000000"), HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 16 };
            firstLine.Children.Add(stackFirstLineLabel);

            var stackSecondLineLabel = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = phone
            };
            stack.Children.Add(stackSecondLineLabel);

            var stackThirdLineLabelViewModel = new Label { FontSize = 14, TextColor = Statics.WelvetoFontGray, Text = relationLevel };
            stack.Children.Add(stackThirdLineLabelViewModel);
            return frame;
        }
        /// <summary>
        /// Rebuilds the company contacts list, one card per entry and in list order. An empty list
        /// leaves the section visible but with no cards.
        /// </summary>
        private void FillCompanyContact()
        {
            stack_CompanyContacts.Children.Clear();
            stack_AddCompanyContact.IsVisible = true;
            foreach (var cvsItem in _viewModelEvaluation.CompanyContactList)
            {
                stack_CompanyContacts.Children.Add(
                 GenerateCompanyContact(cvsItem));
            }
        }

        /// <summary>
        /// Card layout matches the emergency contact card, but it has only two lines: the name and
        /// the relation level, with no phone line.
        /// </summary>
        private Frame GenerateCompanyContact(ApplicantCompanyContactItem item)
        {
            var frame = new Frame { HasShadow = false, Padding = 0, IsClippedToBounds = true, Margin = new Thickness(0, 0, 0, 20), CornerRadius = 5 };

            var stack = new StackLayout { Padding = new Thickness(10, 15), Spacing = 0, Margin = 0, BackgroundColor = Color.FromHex("#f5f5f5") };
            frame.Content = stack;

            var firstLine = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Padding = 0, Margin = 0 };
            stack.Children.Add(firstLine);

            // Adding the char ' ' turns the expression into string concatenation, so the result is
            // name, space, surname.
            var stackFirstLineLabel = new Label { Text = item.Name + ' ' + item.Surname, TextColor = Color.FromHex("#cc000000"), HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 16 };
            firstLine.Children.Add(stackFirstLineLabel);

            var stackSecondLineLabel = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.RelationLevel
            };
            stack.Children.Add(stackSecondLineLabel);
            return frame;
        }

        /// <summary>
        /// The add-spouse stack is shown whether or not spouse data exists. A card is added only
        /// when the response model is not null, so a null model leaves the list empty.
        /// </summary>
        private void FillApplicantSpouse()
        {
            stack_Spouse.Children.Clear();
            stack_AddSpouse.IsVisible = true;
            if (_viewModelEvaluation.GetApplicantSpouseResponseModel != null)
            {
                GetApplicantSpouseResponseModel item = _viewModelEvaluation.GetApplicantSpouseResponseModel;
                stack_Spouse.Children.Add(GenerateSpouse(item.SpouseName, item.SpouseSurname, item.IsSpouseWorking));
            }

        }
        /// <summary>
        /// Second line shows one of two resource strings chosen by isSpouseWorking, so no raw
        /// boolean text appears.
        /// </summary>
        private Frame GenerateSpouse(string spouseName, string spouseSurname, bool isSpouseWorking)
        {
            var frame = new Frame { HasShadow = false, Padding = 0, IsClippedToBounds = true, Margin = new Thickness(0, 0, 0, 20), CornerRadius = 5 };

            var stack = new StackLayout { Padding = new Thickness(10, 15), Spacing = 0, Margin = 0, BackgroundColor = Color.FromHex("#f5f5f5") };
            frame.Content = stack;

            var firstLine = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Padding = 0, Margin = 0 };
            stack.Children.Add(firstLine);

            var stackFirstLineLabel = new Label { Text = spouseName + ' ' + spouseSurname, TextColor = Color.FromHex("#cc000000"), HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 16 };
            firstLine.Children.Add(stackFirstLineLabel);

            var stackSecondLineLabel = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = isSpouseWorking ? AppResources.SpouseWorkingStatus : AppResources.SpouseNotWorkingStatus
            };
            stack.Children.Add(stackSecondLineLabel);
            return frame;
        }

        /// <summary>
        /// Replaces any previous content with a single card built from the other personal
        /// information response model.
        /// </summary>
        private void FillOtherPersonalInformation()
        {
            stack_OtherPersonal.Children.Clear();
            stack_OtherPersonal.IsVisible = true;
            stack_OtherPersonal.Children.Add(GenerateOtherPersonalInformation(_viewModelEvaluation.ApplicantOtherPersonalInformationResponseModel));

        }
        /// <summary>
        /// Builds a card that shows only the non-empty texts. The retired text goes on the first
        /// horizontal line, and the critical illness, blood group, conviction and mandatory duty
        /// texts follow in that fixed order. Each of those later lines has a 10-unit top margin, so
        /// skipped entries leave no gap.
        /// </summary>
        private Frame GenerateOtherPersonalInformation(GetApplicantOtherPersonalInformationResponseModel otherPersonalInformationResponseModel)
        {
            var frame = new Frame { HasShadow = false, Padding = 0, IsClippedToBounds = true, Margin = new Thickness(0, 0, 0, 20), CornerRadius = 5 };

            var stack = new StackLayout { Padding = new Thickness(10, 15), Spacing = 0, Margin = 0, BackgroundColor = Color.FromHex("#f5f5f5") };
            frame.Content = stack;

            var firstLine = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, Padding = 0, Margin = 0 };
            stack.Children.Add(firstLine);
            // The first horizontal line is always added, even when it stays empty because the
            // retired text is null or empty.
            if (!string.IsNullOrEmpty(otherPersonalInformationResponseModel.IsRetiredText))
            {
                var stackFirstLineLabel = new Label { Text = otherPersonalInformationResponseModel.IsRetiredText, TextColor = Statics.WelvetoFontGray, HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 14 };
                firstLine.Children.Add(stackFirstLineLabel);
            }
            if (!string.IsNullOrEmpty(otherPersonalInformationResponseModel.HasAnyCriticalIlnessText))
            {
                var stackSecondLineLabel = new Label
                {
                    FontSize = 14,
                    Margin = new Thickness(0, 10, 0, 0),
                    TextColor = Statics.WelvetoFontGray,
                    Text = otherPersonalInformationResponseModel.HasAnyCriticalIlnessText
                };
                stack.Children.Add(stackSecondLineLabel);
            }
            if (!string.IsNullOrEmpty(otherPersonalInformationResponseModel.BloodGroupText))
            {
                var stackThirdLineLabelViewModel = new Label { FontSize = 14, Margin = new Thickness(0, 10, 0, 0), TextColor = Statics.WelvetoFontGray, Text = otherPersonalInformationResponseModel.BloodGroupText };
                stack.Children.Add(stackThirdLineLabelViewModel);
            }
            if (!string.IsNullOrEmpty(otherPersonalInformationResponseModel.ConvictedPreviouslyText))
            {
                var stackFourthLineLabelViewModel = new Label { FontSize = 14, Margin = new Thickness(0, 10, 0, 0), TextColor = Statics.WelvetoFontGray, Text = otherPersonalInformationResponseModel.ConvictedPreviouslyText };
                stack.Children.Add(stackFourthLineLabelViewModel);
            }
            if (!string.IsNullOrEmpty(otherPersonalInformationResponseModel.HasMandotaryDutyText))
            {
                var stackFifthLineLabelViewModel = new Label { FontSize = 14, Margin = new Thickness(0, 10, 0, 0), TextColor = Statics.WelvetoFontGray, Text = otherPersonalInformationResponseModel.HasMandotaryDutyText };
                stack.Children.Add(stackFifthLineLabelViewModel);
            }
            return frame;
        }

        /// <summary>
        /// Only makes the label visible. Nothing in this part hides it again.
        /// </summary>
        public void ShowApproveInformationError()
        {
            lbl_ApproveInformationError.IsVisible = true;
        }

        /// <summary>
        /// Returns the same label that ShowApproveInformationError reveals, so callers get the
        /// error label as an element they can act on.
        /// </summary>
        public Element GetLastElement()
        {
            return lbl_ApproveInformationError;
        }
    }
}
