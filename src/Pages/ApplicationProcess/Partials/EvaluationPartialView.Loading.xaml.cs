/*
 * Builds the evaluation step's form in code behind. Taps open the add pages as modals and the
 * description pages as popups, and loaders read each section through the view model and rebuild
 * its cards. The view model is the binding context and holds every loaded list and answer, and
 * this view turns them into controls. IsPagePopuped blocks a second page while one is open and is
 * cleared by that page's message. ApplicationId, IsReadOnly, CloseInformation and LockDocuments
 * are read when loaders run, cards are built or taps happen, so they must be set before
 * OnAppearing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Controls;
using ApplicantApp.Dependency.File;
using ApplicantApp.FormControls;
using ApplicantApp.Models;
using ApplicantApp.Pages.Profile;
using ApplicantApp.Services.ApiModels.Timeline.Evaluation;
using ApplicantApp.ViewModels.ApplicationProcess;
using FFImageLoading.Svg.Forms;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    /// <summary>
    /// The loader piece: the fields the hand-written InitializeComponent assigns, the constructor,
    /// the data loads, the add taps, the refresh messages of the edit pages and the documents.
    /// </summary>
    public partial class EvaluationPartialView : ContentView
    {
        #region Fields

        /// <summary>
        /// The constructor reads these right after InitializeComponent. Each must be assigned by
        /// then, or the constructor throws NullReferenceException.
        /// </summary>
        private Label lbl_DocumentExplanation;
        private StackLayout stack_RequiredDocuments;
        private CustomPicker picker_NamedUser;
        private CustomPicker picker_SurNamedUser;
        private Label lbl_NameUsedError;
        private Label lbl_SurNameUsedError;
        private BorderlessEntry entry_Address;
        private Frame frame_Address;
        private Label lbl_AddressError;
        private StackLayout stack_Educations;
        private StackLayout stack_AddNewEducation;
        private Frame frame_AddNewEducation;
        private StackLayout stack_AddHighSchoolInformation;
        private Label lbl_SchoolError;
        private StackLayout stack_EmergencyContact;
        private StackLayout stack_AddNewEmergencyContact;
        private Frame frame_AddNewEmergencyContact;
        private StackLayout stack_AddEmergencyContact;
        private Label lbl_EmergencyContactError;
        private StackLayout stack_CompanyContacts;
        private StackLayout stack_AddNewCompanyContact;
        private Frame frame_AddNewCompanyContact;
        private StackLayout stack_AddCompanyContact;
        private StackLayout stack_Spouse;
        private StackLayout stack_AddNewSpouse;
        private Frame frame_AddNewSpouse;
        private StackLayout stack_AddSpouse;
        private Label lbl_SpouseError;
        private StackLayout stack_OtherPersonal;
        private StackLayout stack_AddNewOtherPersonal;
        private Frame frame_AddNewOtherPersonal;
        private StackLayout stack_AddOtherPersonnalInformation;
        private Label lbl_OtherPersonError;

        private Guid hzf;
        private bool hzg;
        private bool hzh;
        private bool hzi;
        private bool hzj;

        #endregion

        /// <summary>
        /// Created with the view and kept for its lifetime. As the BindingContext it is shared by
        /// bound controls and by the code here.
        /// </summary>
        private readonly EvaluationPartialViewViewModel _viewModel = new EvaluationPartialViewViewModel();

        /// <summary>
        /// Stops a double tap from opening two pages; cleared by the opened page's "IsPagePopuped"
        /// message.
        /// </summary>
        public bool IsPagePopuped;

        public EvaluationPartialView()
        {
            // Must come first, because every line below touches a control field.
            InitializeComponent();
            // The address entry binds to the view model's Address.
            BindingContext = _viewModel;

            // The factory runs on each tap, so each open gets a fresh page. ApplicationId is read
            // at tap time, not while the constructor runs.
            AddOpenTap(frame_AddNewEducation, () => new AddOrUpdateEducationPage { IsCreatePage = true, IsFromEvaluationPage = true });
            AddOpenTap(frame_AddNewEmergencyContact, () => new AddOrUpdateEmergencyContactPage { IsCreatePage = true });
            AddOpenTap(frame_AddNewCompanyContact, () => new AddOrUpdateCompanyContactPage { IsCreatePage = true, ApplicationId = ApplicationId });
            AddOpenTap(frame_AddNewSpouse, () => new AddOrUpdateApplicantSpousePage { IsCreatePage = true });
            AddOpenTap(frame_AddNewOtherPersonal, () => new AddOrUpdateOtherPersonalInformationPage { IsCreatePage = true });

            // Each edit page asks for its section to be read again after a save or delete.
            SubscribeRefresh<AddOrUpdateEducationPage>("RefreshApplicantHighSchoolInformation", LoadEducations);
            SubscribeRefresh<AddOrUpdateEmergencyContactPage>("RefreshApplicantEmergencyContact", LoadEmergencyContact);
            SubscribeRefresh<AddOrUpdateCompanyContactPage>("RefreshApplicantCompanyContactList", LoadCompanyContacts);
            SubscribeRefresh<AddOrUpdateApplicantSpousePage>("RefreshApplicantSpouse", LoadSpouse);
            SubscribeRefresh<AddOrUpdateOtherPersonalInformationPage>("RefreshApplicantOtherPersonalInformation", LoadOtherPersonalInformation);
            // The description popup only sends the guard-clearing message, so it is given no
            // refresh message and no reload.
            SubscribeRefresh<DocumentDescriptionPopupPage>(null, null);

            // PropertyChanged fires for every picker property, not just the selection. Saving only
            // when the picked value differs from UsedName keeps focus or layout changes from
            // saving again. It also keeps the selection set by FillPersonalInformation from
            // saving.
            picker_NamedUser.PropertyChanged += async (sender, e) =>
            {
                // GetPickerValue is null while nothing is selected, and the cast gives null for
                // other item types, so both cases are ignored.
                var item = picker_NamedUser.GetPickerValue as PickerItemModel<string>;
                if (item != null && item.Value != _viewModel.UsedName)
                {
                    _viewModel.UsedName = item.Value;
                    lbl_NameUsedError.IsVisible = false;
                    await SavePersonalInformation();
                }
            };
            // Same rule as the name picker, against UsedSurname.
            picker_SurNamedUser.PropertyChanged += async (sender, e) =>
            {
                var item = picker_SurNamedUser.GetPickerValue as PickerItemModel<string>;
                if (item != null && item.Value != _viewModel.UsedSurname)
                {
                    _viewModel.UsedSurname = item.Value;
                    lbl_SurNameUsedError.IsVisible = false;
                    await SavePersonalInformation();
                }
            };
            // Leaving the entry shows the error when the address is empty and still tries the
            // save. SavePersonalInformation skips the request until all three values have text.
            entry_Address.Unfocused += async (sender, e) =>
            {
                lbl_AddressError.IsVisible = string.IsNullOrEmpty(_viewModel.Address);
                await SavePersonalInformation();
            };

            lbl_DocumentExplanation.Text = "İşe alım sürecini tamamlamak için aşağıdaki belgeleri yüklemelisin. Belgelerle ilgili ayrıntılar için tıkla.";
            var explanationTap = new TapGestureRecognizer();
            explanationTap.Tapped += async (sender, e) =>
            {
                // An empty document list leaves the tap without effect. This tap does not check or
                // set IsPagePopuped.
                if (_viewModel.RequiredDocuments.Any())
                    await Navigation.PushPopupAsync(new AllDocumentsDescriptionPage(_viewModel.RequiredDocuments));
            };
            lbl_DocumentExplanation.GestureRecognizers.Add(explanationTap);
        }

        /// <summary>
        /// Must be called by the hosting view once the properties are set. Every section is loaded
        /// in turn; the read-only state is applied first.
        /// </summary>
        public async void OnAppearing()
        {
            // Clears the guard so taps work again when the view reappears, whatever state an
            // earlier page left it in.
            IsPagePopuped = false;
            // IsReadOnly is applied here, so a later change leaves these enabled states as they
            // are until the next OnAppearing.
            picker_NamedUser.IsEnabled = picker_SurNamedUser.IsEnabled = entry_Address.IsEnabled = !IsReadOnly;

            // Sections load one after another, each awaiting its request. The method is async
            // void, so the caller cannot await its completion.
            await LoadRequiredDocuments();

            // When Run gives false, the name pickers are left unfilled.
            if (await _viewModel.Run(_viewModel.GetApplicantPersonalInformation()))
            {
                FillPersonalInformation();
            }

            await LoadEducations();
            await LoadEmergencyContact();
            await LoadCompanyContacts();
            // The spouse is asked for only from a married applicant.
            stack_AddSpouse.IsVisible = _viewModel.MaritalStatus == (int)MaritalStatus.Married;
            // This check runs after the personal information request, so it sees whatever that
            // request left in MaritalStatus. When the block is hidden, the spouse is not
            // requested.
            if (stack_AddSpouse.IsVisible)
                await LoadSpouse();
            await LoadOtherPersonalInformation();
        }

        private void AddOpenTap(View view, Func<Page> createPage)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += async (sender, e) =>
            {
                // A page opens only while none is open and the form is neither read-only nor
                // closed. The flag is set before the push, so a second tap during the await is
                // ignored.
                if (!IsPagePopuped && !IsReadOnly && !CloseInformation)
                {
                    IsPagePopuped = true;
                    await Navigation.PushModalAsync(createPage());
                }
            };
            view.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Clears the open-page guard on the sender's "IsPagePopuped", and reloads on its refresh
        /// message when one is given.
        /// </summary>
        private void SubscribeRefresh<TSender>(string message, Func<Task> reload) where TSender : class
        {
            // With this view as subscriber and TSender as sender type, only messages sent by a
            // TSender instance reach the handler. Calling this twice for the same type would run
            // the handler twice.
            MessagingCenter.Subscribe<TSender>(this, nameof(IsPagePopuped), (obj) =>
            {
                IsPagePopuped = false;
            });
            if (message != null)
            {
                // MessagingCenter takes the async lambda as a plain action, so the sender does not
                // wait for the reload to finish.
                MessagingCenter.Subscribe<TSender>(this, message, async (obj) =>
                {
                    await reload();
                });
            }
        }

        private void FillPersonalInformation()
        {
            // The options are the name combinations plus the current UsedName, with empty values
            // dropped and duplicates merged. For example, combinations ["X", "X Y"] with UsedName
            // "X" give two items, X and X Y.
            picker_NamedUser.PickerSource = _viewModel.UsedNameCombinations.Concat(new[] { _viewModel.UsedName })
                .Where(x => !string.IsNullOrEmpty(x)).Distinct().Select(x => (IPicker)new PickerItemModel<string> { Value = x, Text = x }).ToList();
            // A new item, not one from the source, is passed, so SetSelectedItem finds the source
            // item with the same text. An empty UsedName matches nothing, because empty values
            // were filtered out, and the selection is cleared.
            picker_NamedUser.SetSelectedItem = new PickerItemModel<string> { Value = _viewModel.UsedName, Text = _viewModel.UsedName };

            picker_SurNamedUser.PickerSource = _viewModel.UsedSurnameCombinations.Concat(new[] { _viewModel.UsedSurname })
                .Where(x => !string.IsNullOrEmpty(x)).Distinct().Select(x => (IPicker)new PickerItemModel<string> { Value = x, Text = x }).ToList();
            picker_SurNamedUser.SetSelectedItem = new PickerItemModel<string> { Value = _viewModel.UsedSurname, Text = _viewModel.UsedSurname };
        }

        /// <summary>
        /// Saves name, surname and address once all three are given.
        /// </summary>
        private async Task SavePersonalInformation()
        {
            // Called from each of the three inputs, and nothing is sent while any one is empty.
            // For example, choosing a name before typing an address saves nothing until the
            // address entry loses focus with text.
            if (!string.IsNullOrEmpty(_viewModel.UsedName) && !string.IsNullOrEmpty(_viewModel.UsedSurname) && !string.IsNullOrEmpty(_viewModel.Address))
            {
                await _viewModel.Run(_viewModel.UpdateApplicantPersonalInformation());
            }
        }

        private async Task LoadEducations()
        {
            if (await _viewModel.Run(_viewModel.GetHighSchoolEducations()))
            {
                // Cards are rebuilt from scratch, so an edited or deleted education leaves no
                // stale card.
                stack_Educations.Children.Clear();
                foreach (var item in _viewModel.HighSchoolEducations)
                {
                    stack_Educations.Children.Add(GenerateEducationListViewItem(item));
                }
                stack_Educations.IsVisible = _viewModel.HighSchoolEducations.Any();
                // The add frame shows only while the list is empty, so from here only the first
                // education can be added. Read-only mode hides it as well.
                frame_AddNewEducation.IsVisible = !_viewModel.HighSchoolEducations.Any() && !IsReadOnly;
                // The school error is cleared once an education exists but never set here, so an
                // empty list leaves it as it was.
                if (stack_Educations.IsVisible)
                    lbl_SchoolError.IsVisible = false;
            }
        }

        private async Task LoadEmergencyContact()
        {
            // A contact counts as present only when EmergencyName has text. A failed request skips
            // reading the response model, and both a failure and a nameless record reach the else
            // branch.
            if (await _viewModel.Run(_viewModel.GetApplicantEmergencyContact()) && !string.IsNullOrEmpty(_viewModel.EmergencyContactResponseModel.EmergencyName))
            {
                FillEmergencyContact();
                lbl_EmergencyContactError.IsVisible = false;
            }
            else
            {
                // A removed one leaves no card.
                stack_EmergencyContact.Children.Clear();
                // The filled branch does not touch this frame, so its visibility there stays as it
                // was before.
                frame_AddNewEmergencyContact.IsVisible = !IsReadOnly;
            }
        }

        private async Task LoadCompanyContacts()
        {
            if (await _viewModel.Run(_viewModel.GetApplicantCompanyContacts(ApplicationId)))
            {
                FillCompanyContact();
            }
            // This frame does not depend on the load result or the number of contacts; only
            // IsReadOnly hides it.
            frame_AddNewCompanyContact.IsVisible = !IsReadOnly;
        }

        private async Task LoadSpouse()
        {
            // Both SpouseName and SpouseSurname must have text for the card to be filled. If
            // either is missing, the card is cleared and adding is offered again.
            if (await _viewModel.Run(_viewModel.GetApplicantSpouse())
                && !string.IsNullOrEmpty(_viewModel.GetApplicantSpouseResponseModel.SpouseName)
                && !string.IsNullOrEmpty(_viewModel.GetApplicantSpouseResponseModel.SpouseSurname))
            {
                FillApplicantSpouse();
                lbl_SpouseError.IsVisible = false;
            }
            else
            {
                // A removed one leaves no card.
                stack_Spouse.Children.Clear();
                frame_AddNewSpouse.IsVisible = !IsReadOnly;
            }
        }

        private async Task LoadOtherPersonalInformation()
        {
            // A failed request gives a null model, which reaches the else branch just as an entry
            // with no answers does.
            var model = await _viewModel.Run(_viewModel.GetApplicantOtherPersonalInformation()) ? _viewModel.ApplicantOtherPersonalInformationResponseModel : null;
            // Filled when at least one answer has a text.
            if (model != null && new[] { model.IsRetiredText, model.HasAnyCriticalIlnessText, model.BloodGroupText, model.ConvictedPreviouslyText, model.HasMandotaryDutyText }.Any(x => !string.IsNullOrEmpty(x)))
            {
                FillOtherPersonalInformation();
                lbl_OtherPersonError.IsVisible = false;
            }
            else
            {
                // A removed one leaves no card.
                stack_OtherPersonal.Children.Clear();
                frame_AddNewOtherPersonal.IsVisible = !IsReadOnly;
            }
        }

        #region Required documents

        private async Task LoadRequiredDocuments()
        {
            // Cards are rebuilt only after a successful request, so a failed one keeps the current
            // cards.
            if (await _viewModel.Run(_viewModel.GetEvaluationRequiredDocumentList(ApplicationId)))
            {
                stack_RequiredDocuments.Children.Clear();
                foreach (var document in _viewModel.RequiredDocuments)
                {
                    stack_RequiredDocuments.Children.Add(GenerateDocumentItem(document));
                }
            }
        }

        /// <summary>
        /// One card per document: its name (a star when required), the info icon, the uploaded
        /// file's name, and the upload or delete icon unless the documents are locked.
        /// </summary>
        private Frame GenerateDocumentItem(EvaluationRequiredDocumentItemModel document)
        {
            var infoStack = new StackLayout { Spacing = 10, Orientation = StackOrientation.Horizontal };
            infoStack.Children.Add(new Label
            {
                Text = document.IsRequired ? document.Value + " *" : document.Value,
                TextColor = Color.FromHex("#cc000000"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16
            });

            var infoIcon = new SvgCachedImage { Source = SvgImageSource.FromFile("ic_info_darkgray.svg"), WidthRequest = 20, HeightRequest = 20 };
            var infoTap = new TapGestureRecognizer();
            infoTap.Tapped += async (sender, e) =>
            {
                // Shares the IsPagePopuped guard with the add pages. The popup's own message
                // clears it through the subscription made for DocumentDescriptionPopupPage.
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    await Navigation.PushPopupAsync(new DocumentDescriptionPopupPage { Description = document.Description });
                }
            };
            infoIcon.GestureRecognizers.Add(infoTap);
            infoStack.Children.Add(infoIcon);

            // IsReadOnly and LockDocuments are read when the card is built, so a later change
            // applies only after LoadRequiredDocuments rebuilds the cards.
            if (!IsReadOnly && !LockDocuments)
            {
                // Have picks the icon here, and the tap handler below reads Have again on the same
                // captured document at tap time.
                var actionIcon = new SvgCachedImage { Source = SvgImageSource.FromFile(document.Have ? "ic_close_gray.svg" : "ic_add.svg"), WidthRequest = 20, HeightRequest = 20 };
                var actionTap = new TapGestureRecognizer();
                actionTap.Tapped += async (sender, e) =>
                {
                    // While the view model's IsBusy is set, taps are ignored, so a second upload
                    // or delete is not started.
                    if (_viewModel.IsBusy)
                        return;

                    bool changed;
                    if (document.Have)
                    {
                        // Delete sends document.DocumentId, while the create branch sends
                        // document.Id.
                        changed = await _viewModel.Run(_viewModel.DeleteEvaluationRequiredDocument(ApplicationId, document.DocumentId));
                    }
                    else
                    {
                        FileData file = await FilePicker.Current.PickFile(null);
                        // A cancelled pick or an empty file returns without any request, and the
                        // card stays as it is.
                        if (file == null || file.DataArray == null || file.DataArray.Length == 0)
                            return;

                        // GetExtension keeps the dot and the result is lowercased, so "Scan.PDF"
                        // gives ".pdf". Only .pdf and .png are named, so any other extension, .jpg
                        // or .docx alike, is sent as image/jpeg.
                        var extension = System.IO.Path.GetExtension(file.FileName).ToLowerInvariant();
                        var mimeType = extension == ".pdf" ? "application/pdf" : extension == ".png" ? "image/png" : "image/jpeg";
                        // The file is sent as base64 text: every 3 bytes become 4 characters, so a
                        // 300 KB file becomes a payload of about 400 KB.
                        changed = await _viewModel.Run(_viewModel.CreateEvaluationRequiredDocument(ApplicationId, document.Id, Convert.ToBase64String(file.DataArray), file.FileName, mimeType));
                    }

                    // After a change, every card is rebuilt from a fresh list, which swaps the
                    // icon and the file-name line. A failed request leaves the cards unchanged.
                    if (changed)
                        await LoadRequiredDocuments();
                };
                actionIcon.GestureRecognizers.Add(actionTap);
                infoStack.Children.Add(actionIcon);
            }

            // The card's second line shows the uploaded file's name, or a placeholder while none
            // is present. The bottom margin of 20 spaces the cards in stack_RequiredDocuments.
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
                        infoStack,
                        new Label
                        {
                            FontSize = 14,
                            TextColor = Statics.WelvetoFontGray,
                            Text = document.Have ? document.FileName : "Henüz yüklemedin."
                        }
                    }
                }
            };
        }

        #endregion
    }
}
