/*
 * Builds, in code, the cards that show an applicant's education entries, emergency contact,
 * company contacts, spouse and other personal details inside an evaluation view, and checks
 * whether that form is complete. Each Fill method clears its target stack, makes it visible, hides
 * its matching "add new" frame where one exists, and adds cards made by a Generate method from
 * data held in _viewModel. A card gets an edit icon only while IsReadOnly and CloseInformation are
 * both false. Tapping the icon sets IsPagePopuped and opens a modal editor page, so further taps
 * do nothing while that flag stays true. CheckIfFormCompleted reads both the view model and the
 * children of these stacks, so its answer reflects the cards only after the Fill methods have run.
 */
using System;
using System.Linq;
using ApplicantApp.Constants;
using ApplicantApp.Pages.Profile;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels.Profile.Education;
using ApplicantApp.Services.ApiModels.Timeline.Evaluation;
using ApplicantApp.ViewModels.ApplicationProcess;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    public partial class EvaluationPartialView : ContentView
    {
        /// <summary>
        /// Builds one education card: a rounded, shadowless frame around a light grey stack, whose
        /// first row holds Line1 and the optional edit icon, followed by Line2 and Line3 on their
        /// own rows.
        /// </summary>
        private Frame GenerateEducationListViewItem(ApplicantEducationInfoItemModel item)
        {
            // The bottom margin of 20 separates stacked cards, and IsClippedToBounds keeps the
            // grey background inside the corners of radius 5.
            var frame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                IsClippedToBounds = true,
                Margin = new Thickness(0, 0, 0, 20),
                CornerRadius = 5
            };

            // Thickness(10, 15) gives 10 horizontal and 15 vertical padding; Spacing 0 keeps the
            // labels flush, so any gap must come from label margins.
            var mainStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 15),
                Margin = 0,
                BackgroundColor = Color.FromHex("#f5f5f5"),
            };

            frame.Content = mainStack;

            // A horizontal row lets the title and the edit icon share one line.
            var infoStack = new StackLayout
            {
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Orientation = StackOrientation.Horizontal
            };

            mainStack.Children.Add(infoStack);

          // StartAndExpand makes the title take the spare width, which pushes the edit icon to the
          // right end of the row; "#cc000000" is ARGB, black at alpha 0xCC, about 80% opacity.
          var label1 = new Label
            {
                Text = item.Line1,
                TextColor = Color.FromHex("#cc000000"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16
            };

            infoStack.Children.Add(label1);

            // The flags are read once, while the card is built, so changing them later does not
            // add or remove icons on cards that already exist.
            if (!IsReadOnly && !CloseInformation)
            {
                var labelEdit = new SvgCachedImage()
                {
                    Source = SvgImageSource.FromFile("ic_edit.svg", 0, 0, true, null),
                    WidthRequest = 20,
                    HeightRequest = 20
                };

                var gest = new TapGestureRecognizer();

                // The lambda captures item, so each card's icon opens the editor for that card's
                // own ApplicantEducationId.
                gest.Tapped += (sender, e) =>
                    {
                        // Guards against opening several modal editors when the icon is tapped
                        // repeatedly before the first page appears.
                        if (!IsPagePopuped)
                        {
                            IsPagePopuped = true;
                            // IsCreatePage false opens the editor for an existing record rather
                            // than a new one.
                            Navigation.PushModalAsync(new AddOrUpdateEducationPage
                            {
                                EducationId = item.ApplicantEducationId,
                                IsCreatePage = false
                            });
                        }
                    };

                labelEdit.GestureRecognizers.Add(gest);

                infoStack.Children.Add(labelEdit);
            }

            var label2 = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line2,

            };

            mainStack.Children.Add(label2);

            var label3 = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line3,

            };

            mainStack.Children.Add(label3);

            return frame;
        }

        /// <summary>
        /// Always adds exactly one card and hides the add frame. The title joins name and surname
        /// with a single space, so "Jane" and "Doe" give "Jane Doe".
        /// </summary>
        private void FillEmergencyContact()
        {
            stack_EmergencyContact.Children.Clear();
            stack_EmergencyContact.IsVisible = true;
            frame_AddNewEmergencyContact.IsVisible = false;

            stack_EmergencyContact.Children.Add(GenerateEmergencyContactItem(_viewModel.EmergencyContactResponseModel.EmergencyName + " " + _viewModel.EmergencyContactResponseModel.EmergencySurname, _viewModel.EmergencyContactResponseModel.EmergencyPhoneNumberText, _viewModel.EmergencyContactResponseModel.EmergencyRelationLevel));
        }

        /// <summary>
        /// Same layout as the education card, but it is fed plain strings, so the caller decides
        /// what each of the three rows shows.
        /// </summary>
        private Frame GenerateEmergencyContactItem(string fullName, string phone, string relationLevel)
        {
            var frame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                IsClippedToBounds = true,
                Margin = new Thickness(0, 0, 0, 20),
                CornerRadius = 5
            };

            var mainStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 15),
                Margin = 0,
                BackgroundColor = Color.FromHex("#f5f5f5"),
            };

            frame.Content = mainStack;

            var infoStack = new StackLayout
            {
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Orientation = StackOrientation.Horizontal
            };

            mainStack.Children.Add(infoStack);

          var label1 = new Label
            {
                Text = fullName,
                TextColor = Color.FromHex("#cc000000"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16
            };

            infoStack.Children.Add(label1);

            if (!IsReadOnly && !CloseInformation)
            {
                var labelEdit = new SvgCachedImage()
                {
                    Source = SvgImageSource.FromFile("ic_edit.svg", 0, 0, true, null),
                    WidthRequest = 20,
                    HeightRequest = 20
                };

                var gest = new TapGestureRecognizer();

                gest.Tapped += (sender, e) =>
                    {
                        if (!IsPagePopuped)
                        {
                            IsPagePopuped = true;
                            // The emergency contact editor gets no id, only update mode, because
                            // there is a single contact per applicant here.
                            Navigation.PushModalAsync(new AddOrUpdateEmergencyContactPage
                            {
                                IsCreatePage = false
                            });
                        }
                    };

                labelEdit.GestureRecognizers.Add(gest);

                infoStack.Children.Add(labelEdit);
            }

            var label2 = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = phone,

            };

            mainStack.Children.Add(label2);

            var label3 = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = relationLevel,

            };

            mainStack.Children.Add(label3);

            return frame;
        }

        /// <summary>
        /// Adds one card per entry of CompanyContactList, in list order. An empty list leaves the
        /// stack visible but without children, and no add frame is hidden here.
        /// </summary>
        private void FillCompanyContact()
        {
            stack_CompanyContacts.Children.Clear();
            stack_CompanyContacts.IsVisible = true;

            foreach (var item in _viewModel.CompanyContactList)
            {
                stack_CompanyContacts.Children.Add(GenerateCompanyContact(item));
            }
        }

        /// <summary>
        /// Company contact cards have only two rows: the joined name and surname, then the relation
        /// level.
        /// </summary>
        private Frame GenerateCompanyContact(ApplicantCompanyContactItem item)
        {
            var frame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                IsClippedToBounds = true,
                Margin = new Thickness(0, 0, 0, 20),
                CornerRadius = 5
            };

            var mainStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 15),
                Margin = 0,
                BackgroundColor = Color.FromHex("#f5f5f5"),
            };

            frame.Content = mainStack;

            var infoStack = new StackLayout
            {
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Orientation = StackOrientation.Horizontal
            };

            mainStack.Children.Add(infoStack);

          var label1 = new Label
            {
                Text = item.Name + " " + item.Surname,
                TextColor = Color.FromHex("#cc000000"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16
            };

            infoStack.Children.Add(label1);

            if (!IsReadOnly && !CloseInformation)
            {
                var labelEdit = new SvgCachedImage()
                {
                    Source = SvgImageSource.FromFile("ic_edit.svg", 0, 0, true, null),
                    WidthRequest = 20,
                    HeightRequest = 20
                };

                var gest = new TapGestureRecognizer();

                gest.Tapped += (sender, e) =>
                    {
                        if (!IsPagePopuped)
                        {
                            IsPagePopuped = true;
                            // ApplicationId is read when the icon is tapped, not when the card is
                            // built, so the editor gets the view's value at the time of the tap
                            // together with the captured contact Id.
                            Navigation.PushModalAsync(new AddOrUpdateCompanyContactPage
                            {
                                IsCreatePage = false,
                                ApplicationId = this.ApplicationId,
                                CompanyContactId = item.Id
                            });
                        }
                    };

                labelEdit.GestureRecognizers.Add(gest);

                infoStack.Children.Add(labelEdit);
            }

            var label2 = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.RelationLevel,
            };

            mainStack.Children.Add(label2);

            return frame;
        }

        /// <summary>
        /// A null spouse model still clears and shows the stack but adds no card.
        /// CheckIfFormCompleted then counts the spouse as missing whenever stack_AddSpouse is
        /// visible.
        /// </summary>
        private void FillApplicantSpouse()
        {
            stack_Spouse.Children.Clear();
            stack_Spouse.IsVisible = true;
            frame_AddNewSpouse.IsVisible = false;

            if (_viewModel.GetApplicantSpouseResponseModel != null)
            {
                var item = _viewModel.GetApplicantSpouseResponseModel;

                stack_Spouse.Children.Add(GenerateSpouse(item.SpouseName, item.SpouseSurname, item.IsSpouseWorking));
            }
        }

        /// <summary>
        /// The second row picks one of two resource strings from isSpouseWorking, so the card never
        /// shows the raw boolean.
        /// </summary>
        private Frame GenerateSpouse(string spouseName, string spouseSurname, bool isSpouseWorking)
        {
            var frame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                IsClippedToBounds = true,
                Margin = new Thickness(0, 0, 0, 20),
                CornerRadius = 5
            };

            var mainStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 15),
                Margin = 0,
                BackgroundColor = Color.FromHex("#f5f5f5"),
            };

            frame.Content = mainStack;

            var infoStack = new StackLayout
            {
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Orientation = StackOrientation.Horizontal
            };

            mainStack.Children.Add(infoStack);

          var label1 = new Label
            {
                Text = spouseName + " " + spouseSurname,
                TextColor = Color.FromHex("#cc000000"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16
            };

            infoStack.Children.Add(label1);

            if (!IsReadOnly && !CloseInformation)
            {
                var labelEdit = new SvgCachedImage()
                {
                    Source = SvgImageSource.FromFile("ic_edit.svg", 0, 0, true, null),
                    WidthRequest = 20,
                    HeightRequest = 20
                };

                var gest = new TapGestureRecognizer();

                gest.Tapped += (sender, e) =>
                    {
                        if (!IsPagePopuped)
                        {
                            IsPagePopuped = true;
                            Navigation.PushModalAsync(new AddOrUpdateApplicantSpousePage
                            {
                                IsCreatePage = false
                            });
                        }
                    };

                labelEdit.GestureRecognizers.Add(gest);

                infoStack.Children.Add(labelEdit);
            }


            var label2 = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = isSpouseWorking ? AppResources.SpouseWorkingStatus : AppResources.SpouseNotWorkingStatus,
            };

            mainStack.Children.Add(label2);

            return frame;
        }
        /// <summary>
        /// Always adds a single card built from ApplicantOtherPersonalInformationResponseModel and
        /// hides the add frame.
        /// </summary>
        private void FillOtherPersonalInformation()
        {
            stack_OtherPersonal.Children.Clear();
            stack_OtherPersonal.IsVisible = true;
            frame_AddNewOtherPersonal.IsVisible = false;

            stack_OtherPersonal.Children.Add(GenerateOtherPersonalInformation(_viewModel.ApplicantOtherPersonalInformationResponseModel));
        }

        /// <summary>
        /// Every text row here is optional: each of the five text fields adds a label only when it
        /// is non-empty. A model with all texts empty yields a card holding just the edit icon, or
        /// an empty grey box when editing is off.
        /// </summary>
        private Frame GenerateOtherPersonalInformation(GetApplicantOtherPersonalInformationResponseModel otherPersonalInformationResponseModel)
        {
            var frame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                IsClippedToBounds = true,
                Margin = new Thickness(0, 0, 0, 20),
                CornerRadius = 5
            };

            var mainStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 15),
                Margin = 0,
                BackgroundColor = Color.FromHex("#f5f5f5"),
            };

            frame.Content = mainStack;

            var infoStack = new StackLayout
            {
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Orientation = StackOrientation.Horizontal
            };

            mainStack.Children.Add(infoStack);

            // Unlike the other cards, the header row shows the retirement text at 14 pt grey
            // instead of a 16 pt dark title.
            if (!string.IsNullOrEmpty(otherPersonalInformationResponseModel.IsRetiredText))
            {
                var label1 = new Label
                {
                    Text = otherPersonalInformationResponseModel.IsRetiredText,
                    TextColor = Statics.WelvetoFontGray,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = 14
                };

                infoStack.Children.Add(label1);
            }

            if (!IsReadOnly && !CloseInformation)
            {
                var labelEdit = new SvgCachedImage()
                {
                    Source = SvgImageSource.FromFile("ic_edit.svg", 0, 0, true, null),
                    WidthRequest = 20,
                    HeightRequest = 20
                };

                var gest = new TapGestureRecognizer();

                gest.Tapped += (sender, e) =>
                    {
                        if (!IsPagePopuped)
                        {
                            IsPagePopuped = true;
                            Navigation.PushModalAsync(new AddOrUpdateOtherPersonalInformationPage { IsCreatePage = false });
                        }
                    };

                labelEdit.GestureRecognizers.Add(gest);

                infoStack.Children.Add(labelEdit);
            }


            // Because the stack's Spacing is 0, each detail row carries its own top margin of 10
            // to separate it from the row above.
            if (!string.IsNullOrEmpty(otherPersonalInformationResponseModel.HasAnyCriticalIlnessText))
            {
                var label2 = new Label
                {
                    FontSize = 14,
                    Margin = new Thickness(0, 10, 0, 0),
                    TextColor = Statics.WelvetoFontGray,
                    Text = otherPersonalInformationResponseModel.HasAnyCriticalIlnessText,
                };

                mainStack.Children.Add(label2);
            }

            // The remaining rows follow the same pattern and are added in a fixed order: illness,
            // blood group, conviction, duty.
            if (!string.IsNullOrEmpty(otherPersonalInformationResponseModel.BloodGroupText))
            {
                var label2 = new Label
                {
                    FontSize = 14,
                    Margin = new Thickness(0, 10, 0, 0),
                    TextColor = Statics.WelvetoFontGray,
                    Text = otherPersonalInformationResponseModel.BloodGroupText,
                };

                mainStack.Children.Add(label2);
            }

            if (!string.IsNullOrEmpty(otherPersonalInformationResponseModel.ConvictedPreviouslyText))
            {
                var label2 = new Label
                {
                    FontSize = 14,
                    Margin = new Thickness(0, 10, 0, 0),
                    TextColor = Statics.WelvetoFontGray,
                    Text = otherPersonalInformationResponseModel.ConvictedPreviouslyText,
                };

                mainStack.Children.Add(label2);
            }

            if (!string.IsNullOrEmpty(otherPersonalInformationResponseModel.HasMandotaryDutyText))
            {
                var label2 = new Label
                {
                    FontSize = 14,
                    Margin = new Thickness(0, 10, 0, 0),
                    TextColor = Statics.WelvetoFontGray,
                    Text = otherPersonalInformationResponseModel.HasMandotaryDutyText,
                };

                mainStack.Children.Add(label2);
            }


            return frame;
        }

        /// <summary>
        /// Checks the groups in a fixed order and returns false at the first one that fails, so at
        /// most one group error beyond the name block is shown per call. For example, with an empty
        /// surname and no emergency contact, only the surname error appears and the contact is not
        /// checked.
        /// </summary>
        public bool CheckIfFormCompleted()
        {
            // Name, surname and address are checked together so that all of their errors can be
            // shown at once before returning.
            if (string.IsNullOrEmpty(_viewModel.UsedName) || string.IsNullOrEmpty(_viewModel.UsedSurname) || string.IsNullOrEmpty(_viewModel.Address))
            {
                if (string.IsNullOrEmpty(_viewModel.UsedName))
                {
                    lbl_NameUsedError.IsVisible = true;
                    lbl_NameUsedError.Text = "Bu alanı doldurmalısın";
                }

                if (string.IsNullOrEmpty(_viewModel.UsedSurname))
                {
                    lbl_SurNameUsedError.IsVisible = true;
                    lbl_SurNameUsedError.Text = "Bu alanı doldurmalısın";
                }

                if (string.IsNullOrEmpty(_viewModel.Address))
                {
                    // Only the address error's visibility is changed here; its text is not set in
                    // this method.
                    lbl_AddressError.IsVisible = true;
                }
                return false;
            }

            // An education entry is required only while stack_AddHighSchoolInformation is visible;
            // counting the children of stack_Educations means what matters is whether cards were
            // drawn.
            if (stack_AddHighSchoolInformation.IsVisible && !stack_Educations.Children.Any())
            {
                lbl_SchoolError.IsVisible = true;
                lbl_SchoolError.Text = "Bu alanı doldurmalısın";
                return false;
            }

            // A contact card alone is not enough: an empty EmergencyName also fails, even though
            // FillEmergencyContact would still have drawn a card.
            if (!stack_EmergencyContact.Children.Any() || string.IsNullOrEmpty(_viewModel.EmergencyContactResponseModel.EmergencyName))
            {
                lbl_EmergencyContactError.IsVisible = true;
                lbl_EmergencyContactError.Text = "Bu alanı doldurmalısın";
                return false;
            }

            // As with education, the spouse is required only while stack_AddSpouse is visible, and
            // it counts as missing when no card was added.
            if (stack_AddSpouse.IsVisible && !stack_Spouse.Children.Any())
            {
                lbl_SpouseError.IsVisible = true;
                lbl_SpouseError.Text = "Bu alanı doldurmalısın";
                return false;
            }

            // All five nullable answers must have values, not just the card present. For example,
            // a null BloodType fails even when the card shows other rows, since the card's text
            // rows are optional.
            if (!stack_OtherPersonal.Children.Any() ||
                !_viewModel.ApplicantOtherPersonalInformationResponseModel.IsRetired.HasValue ||
                !_viewModel.ApplicantOtherPersonalInformationResponseModel.HasAnyCriticalIlness.HasValue ||
                !_viewModel.ApplicantOtherPersonalInformationResponseModel.BloodType.HasValue ||
                !_viewModel.ApplicantOtherPersonalInformationResponseModel.ConvictedPreviously.HasValue ||
                !_viewModel.ApplicantOtherPersonalInformationResponseModel.HasMandotaryDuty.HasValue)
            {
                lbl_OtherPersonError.IsVisible = true;
                lbl_OtherPersonError.Text = "Bu alanı doldurmalısın";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Backed by hzf; like the other properties below, the setter returns early on an equal
        /// value, so OnPropertyChanged fires only on a real change.
        /// </summary>
        public Guid ApplicationId
        {
            get { return hzf; }
            set
            {
                if (hzf == value)
                    return;

                hzf = value;
                OnPropertyChanged(nameof(ApplicationId));
            }
        }

        /// <summary>
        /// Backed by hzg; together with CloseInformation it decides, at build time, whether cards
        /// get edit icons.
        /// </summary>
        public bool IsReadOnly
        {
            get { return hzg; }
            set
            {
                if (hzg == value)
                    return;

                hzg = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }

        /// <summary>
        /// Backed by hzh; a true value hides edit icons on newly built cards just as IsReadOnly
        /// does.
        /// </summary>
        public bool CloseInformation
        {
            get { return hzh; }
            set
            {
                if (hzh == value)
                    return;

                hzh = value;
                OnPropertyChanged(nameof(CloseInformation));
            }
        }

        /// <summary>
        /// Backed by hzi, with the same change-only notification.
        /// </summary>
        public bool LockDocuments
        {
            get { return hzi; }
            set
            {
                if (hzi == value)
                    return;

                hzi = value;
                OnPropertyChanged(nameof(LockDocuments));
            }
        }

        /// <summary>
        /// Backed by hzj, with the same change-only notification.
        /// </summary>
        public bool IsCurrentStage
        {
            get { return hzj; }
            set
            {
                if (hzj == value)
                    return;

                hzj = value;
                OnPropertyChanged(nameof(IsCurrentStage));
            }
        }
    }
}
