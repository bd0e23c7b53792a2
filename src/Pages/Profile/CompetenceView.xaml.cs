/*
 * Shows and edits an applicant's competence details: foreign language cards, qualification tags,
 * certification tags and a checkbox for having no foreign language. The constructor wires tap
 * gestures that open modal pages and subscribes to MessagingCenter messages through which those
 * pages send back a selection. Each returned selection replaces the matching lists in the shared
 * view model, which are then saved and drawn as tags. OnAppearing reloads all three sections on
 * the main thread behind a loading dialog, and the Fill methods clear and rebuild their containers
 * from the view-model lists. IsPagePopuped lets only one modal open at a time, and IsCVReadOnly
 * decides whether add, edit and delete controls are built.
 */
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using ApplicantApp.Services.ApiModels.Profile.Competence;
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using FFImageLoading.Svg.Forms;
using Acr.UserDialogs;
using System.Threading.Tasks;
using ApplicantApp.ViewModels.Profile;
using FFImageLoading.Forms;
using ApplicantApp.Resources;
using FFImageLoading;

namespace ApplicantApp.Pages.Profile
{
    public partial class CompetenceView : ContentView, IBasePage
    {
        /// <summary>
        /// Guard against stacking modals. Every tap that opens a page sets it to true first and
        /// skips the tap while it is already true. The qualification and certification message
        /// handlers and the "IsPagePopuped" message from the language page set it back to false.
        /// </summary>
        public bool IsPagePopuped = false;
        /// <summary>
        /// One view model instance holds every list, the no-language flag and the busy state that
        /// all handlers and tag builders in this view read and change.
        /// </summary>
        CompetenceViewViewModel _viewModel = new CompetenceViewViewModel();
        public CompetenceView()
        {
            // The certification picker returns its result under this message name. The handler
            // clears both certification lists, rebuilds them from the whole selection and saves
            // them.
            MessagingCenter.Unsubscribe<LookupSearchPage, List<LookupItemModel>>(this, "CertificationsMessageCenter");
            MessagingCenter.Subscribe<LookupSearchPage, List<LookupItemModel>>(this, "CertificationsMessageCenter", async (page, selection) =>
            {
                IsPagePopuped = false;
                // lbl_MessageCenter works as a one-shot flag: it starts at "1" and is set to "0"
                // on the first certification message, so later certification messages are
                // ignored until the certification picker is opened again.
                if (lbl_MessageCenter.Text == "0") return;
                lbl_MessageCenter.Text = "0";
                // The selection is also kept as the picker's starting items, so reopening the
                // certification picker shows what is currently chosen.
                _viewModel.AvailableCertificationLookupItems = selection;

                // Both lists are rebuilt from scratch. For example, a selection of {Value 5, Text
                // "A"} and {OnlyText, Text "B"} gives one certification model (Id 5, Name "A") and
                // one free-text entry "B".
                _viewModel.ApplicantCertifications.ApplicantCertifications.Clear();
                _viewModel.ApplicantCertifications.ApplicantOtherCertifications.Clear();

                foreach (var item in _viewModel.AvailableCertificationLookupItems)
                {
                    if (item.OnlyText)
                        _viewModel.ApplicantCertifications.ApplicantOtherCertifications.Add(item.Text);
                    else
                        _viewModel.ApplicantCertifications.ApplicantCertifications.Add
                                   (new ApplicantCertificationItemModel
                                   {
                                       Id = item.Value,
                                       Name = item.Text
                                   });
                }

                // Tags are redrawn only when the save reports success. After a failed save the old
                // tags stay on screen, although the view-model lists already hold the new
                // selection.
                var isUpdated = await _viewModel.
                       Run(_viewModel.UpdateCertifications(null));

                if (isUpdated)
                    FillApplicantCertifications();
            });
            InitializeComponent();

            TapGestureRecognizer tapgr_IDontKnowForeingLanguage = new TapGestureRecognizer();
            tapgr_IDontKnowForeingLanguage.Tapped += async (s, e) =>
            {
                // The checkbox cannot be toggled while the applicant has any language entry.
                if (_viewModel.ApplicantLanguageInfos.ApplicantLanguageInfos.Any()) return;
                // The image is chosen from the value before it flips. If the box is currently
                // checked (true), it turns gray. Otherwise it turns red, which matches the
                // true-is-red mapping used when the status is loaded.
                if (_viewModel.IDontKnowForeingLanguage)
                    img_IDontKnowForeingLanguage.Source = SvgImageSource.FromFile("ic_checkbox_gray.svg");
                else
                    img_IDontKnowForeingLanguage.Source = SvgImageSource.FromFile("ic_checkbox_red.svg");



                // The flag and image change before the server call, and the call's result is not
                // checked.
                _viewModel.IDontKnowForeingLanguage = !_viewModel.IDontKnowForeingLanguage;
                await UpdateApplicantNotHavingLanguageStatus(_viewModel.IDontKnowForeingLanguage);


            };
            stack_IDontKnowForeingLanguage.GestureRecognizers.Add(tapgr_IDontKnowForeingLanguage);

            TapGestureRecognizer tapgr_AddForeignLanguage = new TapGestureRecognizer();
            tapgr_AddForeignLanguage.Tapped += (s, e) =>
            {
                // Adding a language is blocked while another modal is open and while the
                // no-language box is checked. The push is not awaited.
                if (!IsPagePopuped && !_viewModel.IDontKnowForeingLanguage)
                {
                    IsPagePopuped = true;
                    Navigation.PushModalAsync(new AddOrUpdateForeignLanguagePage
                    {
                        IsCreatePage = true,
                    }, true);
                }
            };
            stack_AddForeignLanguage.GestureRecognizers.Add(tapgr_AddForeignLanguage);

            // The language add or edit page sends this message to release the guard. It is the
            // only path that resets IsPagePopuped for language modals.
            MessagingCenter.Subscribe<AddOrUpdateForeignLanguagePage>(this, "IsPagePopuped", (obj) =>
            {
                IsPagePopuped = false;
            });

            // The profile header is inserted at index 0, so it sits above the content declared in
            // XAML, and it is loaded after it is placed.
            var profileHeaderPartialView = new Pages.Profile.Partials.ProfileHeaderPartialView
            {
                CurrentProfileTab = CurrentProfileTabs.Competence
            };
            this.stack_Container.Children.Insert(0, profileHeaderPartialView);
            profileHeaderPartialView.OnLoad();

            TapGestureRecognizer tapgr_AddExpertise = new TapGestureRecognizer();
            tapgr_AddExpertise.Tapped += (sender, e) =>
            {

                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    // The picker is seeded with the current qualification selection, or an empty
                    // list if none has been fetched yet. Its MessageName sends the result to the
                    // qualification handler below.
                    Navigation.PushModalAsync(new LookupSearchPage
                    {
                        AvailableLookupItems = _viewModel.AvailableQualificationLookupItems != null ? _viewModel.AvailableQualificationLookupItems : new List<LookupItemModel>(),
                        LookupTitle = AppResources.AddExpertise,
                        PlaceholderText = "Örnek: Data Analizi",
                        LookupServiceType = LookupServiceTypes.Qualifications,
                        MessageName = "QualificationsMessageCenter",
                        MultiSelectable = true,
                        OnlyTextSupport = true,
                        ShowFirstLoad = false,
                        MaxLength = 50
                    });
                }

            };
            frame_AddExpertise.GestureRecognizers.Add(tapgr_AddExpertise);

            // Shared by the add button and every tag's edit icon, because both open the picker
            // with the same message name. Each result replaces the whole qualification list.
            MessagingCenter.Subscribe<LookupSearchPage, List<LookupItemModel>>(this, "QualificationsMessageCenter", async (page, selection) =>
            {
                IsPagePopuped = false;
                // A null selection only releases the modal guard and leaves the lists untouched.
                if (selection != null)
                {
                    _viewModel.AvailableQualificationLookupItems = selection;

                    _viewModel.ApplicantQualifications.ApplicantOtherQualifications.Clear();
                    _viewModel.ApplicantQualifications.ApplicantQualifications.Clear();
                    foreach (var item in _viewModel.AvailableQualificationLookupItems)
                    {
                        if (item.OnlyText)
                            _viewModel.ApplicantQualifications.ApplicantOtherQualifications.Add(item.Text);
                        else
                            _viewModel.ApplicantQualifications.ApplicantQualifications.Add
                                       (new ApplicantQualificationItemModel
                                       {
                                           Id = item.Value,
                                           Name = item.Text,
                                           Score = item.Score
                                       });
                    }

                    // Unlike certifications, the tags are redrawn before the save and whatever its
                    // result.
                    FillApplicantQualifications();
                    await _viewModel.
                          Run(_viewModel.UpdateQualifications(null));
                }
            });

            TapGestureRecognizer tapgr_AddCertificate = new TapGestureRecognizer();
            tapgr_AddCertificate.Tapped += (sender, e) =>
            {

                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    // Re-arms the one-shot certification flag so the next certification result is
                    // handled.
                    lbl_MessageCenter.Text = "1";
                    Navigation.PushModalAsync(new LookupSearchPage
                    {
                        AvailableLookupItems = _viewModel.AvailableCertificationLookupItems != null ? _viewModel.AvailableCertificationLookupItems : new List<LookupItemModel>(),
                        LookupTitle = "Sertifikalar",
                        PlaceholderText = "Örnek: Certified Financial Analyst (CFA)",
                        LookupServiceType = LookupServiceTypes.Certifications,
                        MessageName = "CertificationsMessageCenter",
                        MultiSelectable = true,
                        OnlyTextSupport = true,
                        MaxLength = 50
                    });
                }

            };
            frame_AddCertificate.GestureRecognizers.Add(tapgr_AddCertificate);
        }

        /// <summary>
        /// Each time the host page calls this, all sections are reloaded. The await finishes as
        /// soon as the work is queued, not when the loading ends.
        /// </summary>
        public async void OnAppearing()
        {
            await BuildUI();
        }

        async Task BuildUI()
        {

            // The loading work runs as an async lambda queued on the main thread. BuildUI does not
            // wait for it, so the loading dialog is the only sign that it is still running.
            Device.BeginInvokeOnMainThread(async () =>
            {
                UserDialogs.Instance.ShowLoading();

                // Each section is fetched only while the view model is not busy. A section is
                // skipped for this pass if an earlier operation is still marked busy.
                if (!_viewModel.IsBusy)
                {
                    var isDataGetSucceccfully =
                      await _viewModel.
                      Run(_viewModel.GetApplicantLanguageInfos());

                    if (isDataGetSucceccfully)
                        FillApplicantLanguageInfoList();

                    // The no-language status is fetched only when the list holds no entries. This
                    // check also runs after a failed fetch, using whatever entries the list
                    // already held.
                    if (!_viewModel.ApplicantLanguageInfos.ApplicantLanguageInfos.Any())
                    {
                        await GetApplicantNotHavingLanguageStatus();
                    }
                }

                if (!_viewModel.IsBusy)
                {
                    var isDataGetSucceccfully =
                  await _viewModel.
                  Run(_viewModel.GetApplicantQualifications());

                    if (isDataGetSucceccfully)
                        FillApplicantQualifications();
                }

                if (!_viewModel.IsBusy)
                {
                    var isDataGetSucceccfully =
                  await _viewModel.
                  Run(_viewModel.GetApplicantCertifications());

                    if (isDataGetSucceccfully)
                        FillApplicantCertifications();
                }

                // The add buttons and the checkbox are revealed and enabled here only for an
                // editable CV. Nothing here hides them again.
                if (!IsCVReadOnly)
                {
                    frame_AddForeignLanguage.IsVisible = true;
                    frame_AddExpertise.IsVisible = true;
                    frame_AddCertificate.IsVisible = true;
                    stack_IDontKnowForeingLanguage.IsEnabled = true;
                }

                UserDialogs.Instance.HideLoading();
            });

        }

        void FillApplicantLanguageInfoList()
        {
            // Rows already shown are cleared first, so each call shows the whole list once.
            stack_ForeignLanguages.Children.Clear();
            if (!_viewModel.ApplicantLanguageInfos.ApplicantLanguageInfos.Any()) return;
            foreach (var item in _viewModel.ApplicantLanguageInfos.ApplicantLanguageInfos)
                stack_ForeignLanguages.Children.Add(GenerateApplicantLanguageListViewItem(item));
        }

        /// <summary>
        /// Builds one language card: Line1 with an edit icon in editable mode, then Line2, and
        /// Line3 only when it is not empty.
        /// </summary>
        View GenerateApplicantLanguageListViewItem(ApplicantLanguageItemModel item)
        {
            var frame = new Frame { HasShadow = false, Padding = 0, IsClippedToBounds = true, Margin = new Thickness(0, 0, 0, 20), CornerRadius = 5 };

            var mainStack = new StackLayout { Padding = new Thickness(10, 15), Spacing = 0, Margin = 0, BackgroundColor = Color.FromHex("#f5f5f5") };
            frame.Content = mainStack;

            StackLayout stackInner = new StackLayout { Padding = 0, Margin = 0, Orientation = StackOrientation.Horizontal, Spacing = 0 };
            mainStack.Children.Add(stackInner);

            var line1_text = new Label { Text = item.Line1, FontSize = 16, TextColor = Color.FromHex("#cc000000"), HorizontalOptions = LayoutOptions.StartAndExpand };
            stackInner.Children.Add(line1_text);

            if (!IsCVReadOnly)
            {
                var line1_image = new SvgCachedImage
                {
                    Source = SvgImageSource.FromFile("ic_edit.svg"),
                    WidthRequest = 20,
                    HeightRequest = 20
                };
                stackInner.Children.Add(line1_image);

                TapGestureRecognizer tapgr_LanguageImage = new TapGestureRecognizer();
                tapgr_LanguageImage.Tapped += (sender, e) =>
                {

                    // The edit icon opens the language page in update mode for this entry's Id,
                    // under the same single-modal guard.
                    if (!IsPagePopuped)
                    {
                        IsPagePopuped = true;
                        Navigation.PushModalAsync(new AddOrUpdateForeignLanguagePage
                        {
                            ApplicantLanguageInfoId = item.Id,
                            IsCreatePage = false
                        }, true);
                    }

                };
                line1_image.GestureRecognizers.Add(tapgr_LanguageImage);
            }



            var line2_text = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line2
            };
            mainStack.Children.Add(line2_text);
            if (!string.IsNullOrEmpty(item.Line3))
            {
                var line3_text = new Label
                {
                    FontSize = 14,
                    TextColor = Statics.WelvetoFontGray,
                    Text = item.Line3
                };
                mainStack.Children.Add(line3_text);
            }


            return frame;
        }

        /// <summary>
        /// Catalog qualifications are drawn first, then free-text ones, so free-text tags always
        /// follow catalog tags.
        /// </summary>
        void FillApplicantQualifications()
        {
            // The container is cleared first, so tags removed earlier disappear even when both
            // lists are empty.
            flex_SelectedQualificationsItems.Children.Clear();
            if (!_viewModel.ApplicantQualifications.ApplicantQualifications.Any() &&
                !_viewModel.ApplicantQualifications.ApplicantOtherQualifications.Any())
                return;
            foreach (var item in _viewModel.ApplicantQualifications.ApplicantQualifications)
                flex_SelectedQualificationsItems.Children.Add(GenerateApplicantQualificationsViewItem(item));

            foreach (var item in _viewModel.ApplicantQualifications.ApplicantOtherQualifications)
                flex_SelectedQualificationsItems.Children.Add(GenerateApplicantQualificationsViewItem(null, item));
        }

        /// <summary>
        /// A catalog item passes its model, and a free-text entry passes null plus its text. The
        /// returned Grid is captured by the delete handler, which removes exactly this tag from the
        /// container.
        /// </summary>
        View GenerateApplicantQualificationsViewItem(ApplicantQualificationItemModel item, string FreeTextItem = null)
        {
            var mainStack = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                     {
                          new RowDefinition { Height = GridLength.Star },
                     },
                ColumnDefinitions = new ColumnDefinitionCollection
                      {
                          new ColumnDefinition { Width = GridLength.Auto },
                      }
            };


            var stackWrapper = new StackLayout { Padding = 0, Spacing = 0, Margin = new Thickness(0, 10, 10, 0) };
            var frame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                Margin = 0,
                CornerRadius = 5,
                IsClippedToBounds = true
            };
            stackWrapper.Children.Add(frame);

            var stack = new StackLayout
            {
                Padding = new Thickness(20, 10, 10, 10),
                Spacing = 0,
                BackgroundColor = Statics.WelvetoWrapItemBackgroundGray,
                Orientation = StackOrientation.Horizontal,
                Margin = 0
            };
            frame.Content = stack;

            var text = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                TextColor = Statics.WelvetoFontDarkGray,
                Text = item != null ? item.Name : FreeTextItem,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            stack.Children.Add(text);

            // Scores are handled in three cases. A positive score draws one star per whole unit,
            // so 3 gives three stars and 2.5 gives two (i = 1, 2). A score of zero or less shows a
            // red label instead. A null score shows nothing.
            if (item != null && item.Score.HasValue)
            {
                if (item.Score.Value > decimal.Zero)
                {
                    for (int i = 1; i <= item.Score; i++)
                    {
                        var image = new SvgCachedImage
                        {
                            Margin = new Thickness(10, 0, 0, 0),
                            Source = "ic_star_red.svg",
                            WidthRequest = 16,
                            VerticalOptions = LayoutOptions.Start
                        };
                        stack.Children.Add(image);
                    }
                }
                else
                {
                    var text2 = new Label
                    {
                        Margin = new Thickness(10, 0, 0, 0),
                        Padding = new Thickness(10, 5),
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 10,
                        TextColor = Statics.WelvetoWhite,
                        BackgroundColor = Statics.WelvetoRed,
                        Text = "Bilmiyorum",
                        LineBreakMode = LineBreakMode.TailTruncation
                    };
                    stack.Children.Add(text2);
                }
            }

            if (!IsCVReadOnly)
            {
                // Only catalog items get an edit icon. It reopens the qualification picker with
                // the item's name as the starting keyword.
                if (item != null)
                {
                    var upImage = new SvgCachedImage
                    {
                        Margin = new Thickness(10, 0, 0, 0),
                        Source = SvgImageSource.FromFile("ic_edit_gray.svg"),
                        WidthRequest = 16,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    stack.Children.Add(upImage);
                    TapGestureRecognizer tapgr_AddExpertise = new TapGestureRecognizer();
                    tapgr_AddExpertise.Tapped += (sender, e) =>
                    {

                        if (!IsPagePopuped)
                        {
                            IsPagePopuped = true;
                            Navigation.PushModalAsync(new LookupSearchPage
                            {
                                AvailableLookupItems = _viewModel.AvailableQualificationLookupItems != null ? _viewModel.AvailableQualificationLookupItems : new List<LookupItemModel>(),
                                LookupTitle = AppResources.UpdateExperience,
                                PlaceholderText = "Örnek: Data Analizi",
                                LookupServiceType = LookupServiceTypes.Qualifications,
                                MessageName = "QualificationsMessageCenter",
                                MultiSelectable = true,
                                OnlyTextSupport = true,
                                ShowFirstLoad = false,
                                MaxLength = 50,
                                Keyword = item.Name
                            });
                        }

                    };
                    upImage.GestureRecognizers.Add(tapgr_AddExpertise);
                }


                // A delete icon is shown for free-text tags and for catalog items whose
                // HasApplication is false. A catalog item with HasApplication true cannot be
                // removed here.
                if (!string.IsNullOrEmpty(FreeTextItem) || (item != null && !item.HasApplication))
                {
                    var deleteImage = new SvgCachedImage
                    {
                        Margin = new Thickness(10, 0, 0, 0),
                        Source = SvgImageSource.FromFile("ic_close_gray.svg"),
                        WidthRequest = 16,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    stack.Children.Add(deleteImage);
                    TapGestureRecognizer tapgr_deleteImage = new TapGestureRecognizer();
                    tapgr_deleteImage.Tapped += async (sender, e) =>
                    {
                        // Taps are ignored while the view model is busy. On a successful call only
                        // this tag is removed, without rebuilding the container.
                        if (!_viewModel.IsBusy)
                        {
                            if (item != null)
                            {
                                // A catalog tag is deleted by its Id, while a free-text tag is
                                // deleted by passing a null Id together with its text.
                                var isDeleted = await _viewModel.Run(_viewModel.UpdateQualifications(item.Id));
                                if (isDeleted)
                                    flex_SelectedQualificationsItems.Children.Remove(mainStack);
                            }
                            else
                            {
                                var isDeleted = await _viewModel.Run(_viewModel.UpdateQualifications(null, FreeTextItem));
                                if (isDeleted)
                                    flex_SelectedQualificationsItems.Children.Remove(mainStack);
                            }
                        }
                    };
                    deleteImage.GestureRecognizers.Add(tapgr_deleteImage);
                }
            }

            // The single auto-width column keeps the tag only as wide as its content inside the
            // wrapping container.
            mainStack.Children.Add(stackWrapper, 0, 0);

            return mainStack;
        }

        void FillApplicantCertifications()
        {
            // The container is cleared first, so tags removed earlier disappear even when both
            // lists are empty, the same as for qualifications.
            flex_SelectedCertificationItems.Children.Clear();
            if (!_viewModel.ApplicantCertifications.ApplicantCertifications.Any() &&
                !_viewModel.ApplicantCertifications.ApplicantOtherCertifications.Any())
                return;
            foreach (var item in _viewModel.ApplicantCertifications.ApplicantCertifications)
                flex_SelectedCertificationItems.Children.Add(GenerateApplicantCertificationsViewItem(item));

            foreach (var item in _viewModel.ApplicantCertifications.ApplicantOtherCertifications)
                flex_SelectedCertificationItems.Children.Add(GenerateApplicantCertificationsViewItem(null,item));
        }

        /// <summary>
        /// Builds a certification tag the same way as a qualification tag but with no score, no
        /// edit icon and no HasApplication check. In editable mode every tag gets a delete icon.
        /// </summary>
        View GenerateApplicantCertificationsViewItem(ApplicantCertificationItemModel item, string FreeTextItem = null)
        {
            var mainStack = new StackLayout { Padding = 0, Spacing = 0, Margin = new Thickness(0, 10, 10, 0) };
            var frame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                Margin = 0,
                CornerRadius = 5,
                IsClippedToBounds = true
            };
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

            var text = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                TextColor = Statics.WelvetoFontDarkGray,
                Text = item != null ? item.Name : FreeTextItem,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            stack.Children.Add(text);

            if (!IsCVReadOnly)
            {
                var image = new SvgCachedImage
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    Source = SvgImageSource.FromFile("ic_close.svg"),
                    WidthRequest = 16,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                stack.Children.Add(image);
                TapGestureRecognizer tapgr_DeleteCertification = new TapGestureRecognizer();
                tapgr_DeleteCertification.Tapped += async (sender, e) =>
                {
                    if (!_viewModel.IsBusy)
                    {
                        if (item != null)
                        {
                            // On success the captured outer StackLayout is removed from the
                            // container. A catalog tag is deleted by its Id and a free-text tag by
                            // its text.
                            var isDeleted = await _viewModel.Run(_viewModel.UpdateCertifications(item.Id));
                            if (isDeleted)
                                flex_SelectedCertificationItems.Children.Remove(mainStack);
                        }
                        else
                        {
                            var isDeleted = await _viewModel.Run(_viewModel.UpdateCertifications(null, FreeTextItem));
                            if (isDeleted)
                                flex_SelectedCertificationItems.Children.Remove(mainStack);
                        }
                    }

                };
                image.GestureRecognizers.Add(tapgr_DeleteCertification);
            }
            return mainStack;
        }

        /// <summary>
        /// A null result leaves the flag and the image unchanged. True shows the red (checked)
        /// image and false shows the gray one.
        /// </summary>
        async Task GetApplicantNotHavingLanguageStatus()
        {
            var value =
              await _viewModel.Run(_viewModel.GetApplicantNotHavingLanguageStatus());

            if (value != null)
            {
                _viewModel.IDontKnowForeingLanguage = (bool)value;

                if (value == true)
                    img_IDontKnowForeingLanguage.Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
                else
                    img_IDontKnowForeingLanguage.Source = SvgImageSource.FromFile("ic_checkbox_gray.svg"); 
            }
        }

        /// <summary>
        /// Compares two certification lists by Id, ignoring order. For example, Ids {1, 2} against
        /// {2, 1} gives true, and lists of different length return false before any lookup.
        /// </summary>
        public bool CheckArraysAreSame(List<ApplicantCertificationItemModel> temp, List<ApplicantCertificationItemModel> real)
        {
            bool isSame = true;

            if (temp == null && real == null) return false;

            if (temp.Count != real.Count) return false;

            foreach (var item in temp)
            {
                var findedItem = real.Where(x => x.Id == item.Id).FirstOrDefault();
                if (findedItem == null)
                {
                    isSame = false;
                    break;
                }
            }

            return isSame;
        }

        /// <summary>
        /// Same check for strings using Contains, ignoring order. For example, ["a", "b"] against
        /// ["b", "a"] gives true.
        /// </summary>
        public bool CheckArraysAreSame2(List<string> temp, List<string> real)
        {
            bool isSame = true;

            if (temp == null && real == null) return false;

            if (temp.Count != real.Count) return false;

            foreach (var item in temp)
            {
                if (!real.Contains(item))
                {
                    isSame = false;
                    break;
                }
            }

            return isSame;
        }

        /// <summary>
        /// Sends the new no-language status through the view model's Run wrapper. The caller has
        /// already updated the flag and image.
        /// </summary>
        async Task UpdateApplicantNotHavingLanguageStatus(bool status)
        {
            await _viewModel.
                Run(_viewModel.UpdateApplicantNotHavingLanguageStatus(status));
        }

        /// <summary>
        /// Backing field for IsCVReadOnly. It is false by default, so the view is editable unless
        /// the property is set.
        /// </summary>
        bool isCVReadOnly;
        public bool IsCVReadOnly
        {
            get
            {
                return this.isCVReadOnly;
            }
            set
            {
                // PropertyChanged is raised only on a real change. Rows and tags read this value
                // when they are built, so a change shows on rows built afterwards, such as on the
                // next OnAppearing.
                if (this.isCVReadOnly == value) return;
                this.isCVReadOnly = value;
                this.OnPropertyChanged(nameof(IsCVReadOnly));
            }
        }
    }
}
