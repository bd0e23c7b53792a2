/*
 * Shows the preboarding stage of one application. On each appearance it asks the view model, one
 * request after another on the main thread, for the stage status, the onboarding buddy and job
 * start date, the table picture, the required documents and the business card, and reveals each
 * section only when data comes back. The stage's status code decides read-only mode, which in turn
 * decides whether the buddy and business card are shown. Required documents become cards whose
 * action icon uploads a picked file or deletes the stored one, after which the list reloads. The
 * business card editor opens modally and reports back through MessagingCenter messages that either
 * refresh the card or clear the open flag.
 */
using Acr.UserDialogs;
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels.Timeline;
using ApplicantApp.ViewModels.ApplicationProcess;
using ApplicantApp.Dependency.File;
using FFImageLoading.Svg.Forms;
using Rg.Plugins.Popup.Extensions;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreboardingPartialView : ContentView
    {
        /// <summary>
        /// Set when the business card editor is pushed and cleared by the editor's "IsPagePopuped"
        /// message, the only place in this view that sets it back to false; it stops a second tap
        /// from stacking another modal page.
        /// </summary>
        private bool isPagePopuped;
        private Guid applicationId;
        /// <summary>
        /// Backing field for IsReadOnly; inside this view it is only ever switched to true, by
        /// BuildUI.
        /// </summary>
        private bool isReadonly;

        /// <summary>
        /// The setter returns early on an equal value, so PropertyChanged fires only on a real
        /// change.
        /// </summary>
        public bool IsPagePopuped
        {
            get { return isPagePopuped; }
            set
            {
                if (isPagePopuped == value)
                {
                    return;
                }
                isPagePopuped = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Created with the view and used as its BindingContext; every data request and every
        /// IsBusy check goes through this one instance.
        /// </summary>
        PreboardingPartialViewViewModel _viewModel = new PreboardingPartialViewViewModel();
        public PreboardingPartialView()
        {
            InitializeComponent();

            BindingContext = _viewModel;

            //BusinessCardEdit Open
            TapGestureRecognizer updateBusinessCardTap = new TapGestureRecognizer();

            // Pushes the editor only when none is already open; the editor receives the current
            // ApplicationId, so that must already be set.
            updateBusinessCardTap.Tapped += (sender, e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    Navigation.PushModalAsync(new UpdateBusinessCardPage { ApplicationId = ApplicationId });
                }
            };

            stack_UpdateBusinessCard.GestureRecognizers.Add(updateBusinessCardTap);

            //Subscribers
            //Update business card information when businesscard approved.
            MessagingCenter.Subscribe<UpdateBusinessCardPage>(this, "ApproveBusinessCardMessage", async (obj) =>
            {
                // On approval the card is fetched again and redrawn only if the fresh data says it
                // is approved; otherwise the card area is left as it was.
                await _viewModel.Run(_viewModel.GetApplicantBusinessCard(ApplicationId), true);

                if (_viewModel.BusinessCard != null && _viewModel.BusinessCard.IsBusinessCardApproved)
                {
                    FillApplicantBusinessCard(_viewModel.BusinessCard.Name, _viewModel.BusinessCard.Surname,
                        _viewModel.BusinessCard.PhoneCode + _viewModel.BusinessCard.MobilePhone,
                        _viewModel.BusinessCard.UsePhoneOnBusinessCardText, _viewModel.BusinessCard.UsePhoneOnBusinessCard);
                }
            });

            //Close edit business card page when cancelled.
            MessagingCenter.Subscribe<UpdateBusinessCardPage>(this, "IsPagePopuped", (obj) => { IsPagePopuped = false; });
        }

        /// <summary>
        /// Called by the hosting page when it appears; each call requests every section from the
        /// server again.
        /// </summary>
        public void OnAppearing()
        {
            BuildUI();
        }

        private async void BuildUI()
        {
            UserDialogs.Instance.ShowLoading(string.Empty, MaskType.Black);

            // Captured by the queued block and set only from the stage definition; it stays 0 when
            // the stage lookup is skipped or returns no definition, which later keeps the
            // update-information branch closed.
            var SystemStatusCode = 0;

            // All requests run in this block in a fixed order, each awaited before the next; any
            // step is skipped when the view model reports it is busy at that moment.
            Device.BeginInvokeOnMainThread(async () =>
            {
                //Check and save if stage is read only.
                if (!_viewModel.IsBusy)
                {
                    GetHorizontalPreboardingStageResponseModel horizontalPreboardingStage = await _viewModel.GetHorizontalPreboardingStage(ApplicationId);
                    // A status code of 440 or more makes the stage read-only: 440 or 500 set the
                    // flag, 439 leaves it as it was, and a null response or definition also leaves
                    // it unchanged.
                    if (horizontalPreboardingStage != null && horizontalPreboardingStage.Definition != null && horizontalPreboardingStage.Definition.SystemStatusCode >= 440)
                    {
                        SystemStatusCode = horizontalPreboardingStage.Definition.SystemStatusCode;
                        IsReadOnly = true;
                    }
                }

                if (!_viewModel.IsBusy)
                {
                    await _viewModel.Run(_viewModel.GetOnBoardingBuddy(ApplicationId), false);
                    if (_viewModel.OnBoardingBudy != null)
                    {
                        // The buddy is shown only in read-only mode and only when both name and
                        // email are non-empty; the check also keeps a null email away from
                        // ToLowerInvariant.
                        if (IsReadOnly)
                        {
                            if (!string.IsNullOrEmpty(_viewModel.OnBoardingBudy.FullName) && !string.IsNullOrEmpty(_viewModel.OnBoardingBudy.Email))
                            {
                                FillOnBoardingBuddy(_viewModel.OnBoardingBudy.FullName, _viewModel.OnBoardingBudy.Email.ToLowerInvariant());
                            }
                        }

                        // The start date does not depend on read-only mode; any non-empty text is
                        // shown.
                        if (!string.IsNullOrEmpty(_viewModel.OnBoardingBudy.JobStartDateText))
                        {
                            FillJobStartDate(_viewModel.OnBoardingBudy.JobStartDateText);
                        }
                    }
                }

                //Applicant Table Picture
                if (!_viewModel.IsBusy)
                {
                    await _viewModel.Run(_viewModel.GetApplicantTablePicture(ApplicationId), false);

                    // Both the base64 data and the MIME type must be present before the picture
                    // section is revealed.
                    if (_viewModel.TablePicture != null && _viewModel.TablePicture.Base64String != null && _viewModel.TablePicture.MimeType != null)
                    {
                        FillTablePicture(_viewModel.TablePicture.Base64String, _viewModel.TablePicture.MimeType);
                    }
                }

                if (!_viewModel.IsBusy)
                {
                    // Required documents load here and are loaded again after each upload or
                    // delete made from a document card.
                    await LoadRequiredDocuments();
                }

                //For approved business card.
                if (!_viewModel.IsBusy)
                {
                    // The business card is requested only in read-only mode, and only a successful
                    // request changes the visibility of its section.
                    if (IsReadOnly)
                    {
                        var businessCardResponse = await _viewModel.Run(_viewModel.GetApplicantBusinessCard(ApplicationId), false);

                        if (businessCardResponse)
                        {
                            //Businesscard part and Lbl_businesscardinformation parts are visible false as default.
                            if (_viewModel.BusinessCard != null && _viewModel.BusinessCard.IsBusinessCardApproved)
                            {
                                stack_BusinessCardPart.IsVisible = true;
                                FillApplicantBusinessCard(_viewModel.BusinessCard.Name, _viewModel.BusinessCard.Surname,
                                    _viewModel.BusinessCard.PhoneCode + _viewModel.BusinessCard.MobilePhone,
                                    _viewModel.BusinessCard.UsePhoneOnBusinessCardText, _viewModel.BusinessCard.UsePhoneOnBusinessCard);
                            }
                            // Update information part
                            else if (_viewModel.BusinessCard != null && !string.IsNullOrEmpty(_viewModel.BusinessCard.Name) && !string.IsNullOrEmpty(_viewModel.BusinessCard.Surname) && SystemStatusCode >= 440)
                            {
                                // An unapproved card that already has a name and surname gets the
                                // update frame, but only when this call read a status code of 440
                                // or more; if IsReadOnly was already true but the stage lookup was
                                // skipped, SystemStatusCode is still 0 and the section is hidden
                                // instead.
                                frame_UpdateBusinessCard.IsVisible = true;
                                stack_BusinessCardPart.IsVisible = true;
                            }
                            else
                            {
                                stack_BusinessCardPart.IsVisible = false;
                            } 
                        }
                    }
                }
            });

            UserDialogs.Instance.HideLoading();
        }

        private async Task LoadRequiredDocuments()
        {
            // When the request fails the existing cards stay as they are; on success the stack is
            // cleared first, so repeated loads never duplicate cards.
            if (await _viewModel.Run(_viewModel.GetPreboardingRequiredDocumentList(ApplicationId), false))
            {
                stack_RequiredDocuments.Children.Clear();
                foreach (var document in _viewModel.RequiredDocuments.RequiredDocuments)
                {
                    stack_RequiredDocuments.Children.Add(GenerateDocumentItem(document));
                }
                // The whole section hides when the server returns no documents.
                stack_RequiredDocumentsPart.IsVisible = _viewModel.RequiredDocuments.RequiredDocuments.Any();
            }
        }

        /// <summary>
        /// One card per document: its name, the info icon (its description), the upload or delete
        /// icon, and the uploaded file's name.
        /// </summary>
        private Frame GenerateDocumentItem(ApplicationRequiredDocumentItemModel document)
        {
            var infoIcon = new SvgCachedImage { Source = SvgImageSource.FromFile("ic_info_darkgray.svg"), WidthRequest = 20, HeightRequest = 20 };
            var infoTap = new TapGestureRecognizer();
            // Each card captures its own document, so the popup shows that document's description.
            infoTap.Tapped += async (sender, e) =>
            {
                await Navigation.PushPopupAsync(new DocumentDescriptionPopupPage { Description = document.Description });
            };
            infoIcon.GestureRecognizers.Add(infoTap);

            // The icon is fixed when the card is built: documents already uploaded get the delete
            // icon and the others get the add icon; the reload after a change rebuilds the card
            // with the new state.
            var actionIcon = new SvgCachedImage { Source = SvgImageSource.FromFile(document.Have ? "ic_close_gray.svg" : "ic_add.svg"), WidthRequest = 20, HeightRequest = 20 };
            var actionTap = new TapGestureRecognizer();
            actionTap.Tapped += async (sender, e) =>
            {
                // Taps are ignored while another request is running, so two uploads or deletes
                // cannot overlap.
                if (_viewModel.IsBusy)
                    return;

                bool changed;
                if (document.Have)
                {
                    changed = await _viewModel.Run(_viewModel.DeletePreboardingRequiredDocument(ApplicationId, document.Id));
                }
                else
                {
                    FileData file = await FilePicker.Current.PickFile(null);
                    // A cancelled pick or an empty file ends the tap without sending any request.
                    if (file == null || file.DataArray == null || file.DataArray.Length == 0)
                        return;

                    var extension = Path.GetExtension(file.FileName).ToLowerInvariant();
                    // Only the extension picks the MIME type: "Scan.PNG" lowercases to ".png" and
                    // gives image/png, ".pdf" gives application/pdf, and any other extension, or
                    // none, is sent as image/jpeg.
                    var mimeType = extension == ".pdf" ? "application/pdf" : extension == ".png" ? "image/png" : "image/jpeg";
                    // The file content is sent as base64 together with its original file name.
                    changed = await _viewModel.Run(_viewModel.CreatePreboardingRequiredDocument(ApplicationId, document.Id, Convert.ToBase64String(file.DataArray), file.FileName, mimeType));
                }

                // Only a successful delete or upload reloads the list, and that reload replaces
                // this card.
                if (changed)
                    await LoadRequiredDocuments();
            };
            actionIcon.GestureRecognizers.Add(actionTap);

            // Same layout as the card built by GenerateBusinessCard: a rounded grey frame with the
            // title row on top and a smaller gray status line below.
            return new Frame
            {
                HasShadow = false,
                Padding = 0,
                IsClippedToBounds = true,
                Margin = new Thickness(0, 0, 0, 20),
                CornerRadius = 5,
                Content = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(10, 15),
                    BackgroundColor = Color.FromHex("#f5f5f5"),
                    Children =
                    {
                        new StackLayout
                        {
                            Spacing = 10,
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                new Label { Text = document.Value, TextColor = Color.FromHex("#cc000000"), HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 16 },
                                infoIcon,
                                actionIcon
                            }
                        },
                        new Label { FontSize = 14, TextColor = Statics.WelvetoFontGray, Text = document.Have ? document.FileName : "Henüz yüklemedin." }
                    }
                }
            };
        }

        // When Applicant has table picture
        public void FillTablePicture(string base64String, string mimeType)
        {
            stack_TablePictureContent.IsVisible = true;


            // The stream factory decodes the base64 text each time the image source opens it;
            // Aspect.Fill stretches the picture across the full width at a height of 200.
            Image image_tablePicture = new Image
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.Fill,
                HeightRequest = 200,

                Source = ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(base64String)))
            };
            // Clearing first keeps a single picture when OnAppearing runs again.
            stack_TablePicture.Children.Clear();
            stack_TablePicture.Children.Add(image_tablePicture);
        }

        // When Applicant has onboardingbuddy
        public void FillOnBoardingBuddy(string fullName, string email)
        {
            // Reveals a section that stays hidden until a buddy is known; BuildUI passes an email
            // that it has already lowercased.
            stack_OnBoardingBuddy.IsVisible = true;

            onBoardingBuddyNameSurname.Text = fullName;
            onBoardingBuddyEmail.Text = email.ToLower();
        }

        // When Applicant has jobstartdate
        public void FillJobStartDate(string jobStartDate)
        {
            // Reveals the start date section and shows the server's text unchanged.
            stack_jobStartDate.IsVisible = true;

            jobStartDateText.Text = jobStartDate;
        }

        // When Applicant has businesscardinformation
        public void FillApplicantBusinessCard(string name, string surname, string cellPhoneText, string usePhoneOnBusinessCardText, bool usePhoneOnBusinessCard)
        {
            // Showing a card hides the update frame, so an approved card never appears next to the
            // update prompt.
            frame_UpdateBusinessCard.IsVisible = false;

            lbl_BusinessCardInformation.IsVisible = true;

            // Cleared first, so the approval message after a read-only load replaces the card.
            stack_BusinessCard.Children.Clear();
            stack_BusinessCard.Children.Add(GenerateBusinessCard(name, surname, cellPhoneText, usePhoneOnBusinessCardText, usePhoneOnBusinessCard));

        }

        /// <summary>
        /// Builds a rounded grey frame: a row with the name and surname joined by one space ("A"
        /// and "B" give "A B"), a phone line only when usePhoneOnBusinessCard is true, and a last
        /// line with usePhoneOnBusinessCardText that is always added. Callers pass the phone as
        /// code and number joined with no separator, so "+90" and "5551234567" give
        /// "+905551234567".
        /// </summary>
        public View GenerateBusinessCard(string name, string surname, string cellPhoneText, string usePhoneOnBusinessCardText, bool usePhoneOnBusinessCard)
        {
            var frame = new Frame()
            {
                Padding = 0,
                IsClippedToBounds = true,
                Margin = new Thickness(0, 0, 0, 20),
                HasShadow = false,
                CornerRadius = 5
            };

            StackLayout stack_businesscard_frame = new StackLayout
            {
                Padding = new Thickness(10, 15),
                Spacing = 0,
                BackgroundColor = Color.FromHex("#f5f5f5"),
                Margin = 0,
            };

            frame.Content = stack_businesscard_frame;

            StackLayout stack_businessCard_nameSurname = new StackLayout
            {
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Orientation = StackOrientation.Horizontal,
            };

            stack_businesscard_frame.Children.Add(stack_businessCard_nameSurname);

            // Name-Surname
            Label lbl_nameSurname = new Label
            {
                TextColor = Color.FromHex("#cc000000"),
                Text = name + " " + surname,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16
            };

            stack_businessCard_nameSurname.Children.Add(lbl_nameSurname);

            if (usePhoneOnBusinessCard)
            {
                // CellPhone
                Label lbl_PhoneNumber = new Label
                {
                    FontSize = 14,
                    Text = cellPhoneText,
                    TextColor = Statics.WelvetoFontGray,
                };
                stack_businesscard_frame.Children.Add(lbl_PhoneNumber);
            }
            Label lbl_mail = new Label
            {
                FontSize = 14,
                Text = usePhoneOnBusinessCardText,
                TextColor = Statics.WelvetoFontGray,
            };

            stack_businesscard_frame.Children.Add(lbl_mail);

            return frame;
        }

        /// <summary>
        /// Must be assigned before OnAppearing, because every request, each document action and the
        /// business card editor use it.
        /// </summary>
        public Guid ApplicationId
        {
            get { return applicationId; }
            set
            {
                if (applicationId == value)
                {
                    return;
                }
                applicationId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// BuildUI sets this to true for status codes of 440 or more; it decides whether the buddy
        /// and the business card sections are filled.
        /// </summary>
        public bool IsReadOnly
        {
            get { return isReadonly; }
            set
            {
                if (isReadonly == value)
                {
                    return;
                }
                isReadonly = value;
                OnPropertyChanged();
            }
        }
    }
}
