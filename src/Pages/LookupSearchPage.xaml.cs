/*
 * Runs a modal search page over a remote lookup list, lets the user pick one or many entries,
 * optionally rates qualifications with one to five stars, and hands the picks back when Add is
 * tapped. The caller sets properties such as LookupServiceType, MessageName, MultiSelectable,
 * AvailableLookupItems and RequrieLookupItems before showing the page. OnAppearing then chooses an
 * ILookupService, draws the required-qualification rows, downloads the first page of results and
 * rebuilds the selection chips. Typing three or more characters starts a new search, and scrolling
 * to the last list row fetches the next page. AvailableLookupItems is the shared selection state:
 * list checkbox icons, chips in flex_SelectedItems and the qualification rows are all kept in step
 * with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using ApplicantApp.Pages.ApplicationProcess;
using ApplicantApp.Resources;
using ApplicantApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using FFImageLoading.Svg.Forms;
using ApplicantApp.ViewModels.Profile;
using ApplicantApp.Services.ApiModels.Profile.Competence;
using System.Collections.ObjectModel;

namespace ApplicantApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LookupSearchPage : ContentPage
    {
        private LookupSearchPageViewModel _viewModel = new LookupSearchPageViewModel();
        private string lookupTitle;
        private string placeholderText;
        private Constants.LookupServiceTypes lookupServiceType;
        private string messageName;
        /// <summary>
        /// When false, AddSelectedItem empties the selection and all chips before adding, so at
        /// most one entry stays selected.
        /// </summary>
        private bool multiSelectable;
        /// <summary>
        /// Turns on the extra free-text row that AddNewOptionFromKeyword puts at the top of
        /// non-qualification results.
        /// </summary>
        private bool onlyTextSupport;
        /// <summary>
        /// Starts at 100. The page only stores the value and raises a change notification, so
        /// anything bound to MaxLength sees it.
        /// </summary>
        private int maxLength = 100;
        private bool isApplication;
        private Guid applicationId;
        private Guid jobID;
        private ApplicationContainerPage selectedApplication;
        /// <summary>
        /// Defaults to true, so BuildUI downloads the first page unless the caller turns it off
        /// before the page appears.
        /// </summary>
        private bool showFirstLoad = true;
        /// <summary>
        /// Page size for every request. LoadMoreLookupDatas divides the number of rows already
        /// loaded by this value to get the next page index.
        /// </summary>
        public int PageSize = 20;
        private string keyword;

        /// <summary>
        /// Assigned by GetLookupService each time the page appears. If LookupServiceType matches
        /// none of its branches, this keeps its previous value, which is null on a fresh page.
        /// </summary>
        private ILookupService LookupService;

        /// <summary>
        /// The current selection, which a caller may fill in beforehand. Catalogue entries are
        /// matched by Value and free-text (OnlyText) entries by Text. AddSelectedItem and
        /// RemoveSelectedItem change it, and RunMessageCenter returns it.
        /// </summary>
        public List<LookupItemModel> AvailableLookupItems = new List<LookupItemModel>();
        /// <summary>
        /// Qualifications that each need a score before Add succeeds. This applies when
        /// LookupServiceType is Qualifications, IsApplication is set and the list is not empty. The
        /// star taps in RenderRequireQualification write scores back into this list.
        /// </summary>
        public List<LookupItemModel> RequrieLookupItems = new List<LookupItemModel>();

        public LookupSearchPage()
        {
            // BindingContext is the page itself, so the XAML binds straight to the properties
            // below. LookupsDatas is created before any event can fire, so the list binding never
            // sees null.
            InitializeComponent();
            BindingContext = this;
            LookupsDatas = new ObservableCollection<LookupItemModel>();
            #region Events
            #region Close
            // Close and Cancel both pop the modal without sending anything through
            // MessagingCenter.
            var tapCloseGesture = new TapGestureRecognizer();
            tapCloseGesture.Tapped += (sender, e) =>
            {
                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(tapCloseGesture);
            #endregion

            #region Cancel
            var tapCancelGesture = new TapGestureRecognizer();
            tapCancelGesture.Tapped += (sender, e) =>
            {
                Navigation.PopModalAsync();
            };
            stack_Cancel.GestureRecognizers.Add(tapCancelGesture);
            #endregion

            #region Add
            // Add goes through RunMessageCenter. That method can keep the page open, for example
            // when a required qualification is still unscored or a certification update fails.
            var tapAddGesture = new TapGestureRecognizer();
            tapAddGesture.Tapped += async (sender, e) =>
            {
                await RunMessageCenter();
            };
            stack_Add.GestureRecognizers.Add(tapAddGesture);
            #endregion

            #endregion
        }

        protected override void OnAppearing()
        {
            // BuildUI is async void, so OnAppearing returns before the download finishes. It runs
            // again on every appearance.
            base.OnAppearing();
            BuildUI();
        }

        /// <summary>
        /// Order matters: the service must be chosen before any download, and required rows are
        /// drawn before results. FillAvailableItems runs last, so its chips and icons reflect rows
        /// that are already loaded.
        /// </summary>
        private async void BuildUI()
        {
            stack_RecordNotFound.IsVisible = false;
            lbl_HeaderTitle.Text = LookupTitle;
            GetLookupService();

            // The required block is shown only for qualifications in an application context with
            // at least one required item. Otherwise stk_requireQualificationContent keeps its XAML
            // visibility.
            if (LookupServiceType == Constants.LookupServiceTypes.Qualifications && IsApplication && RequrieLookupItems.Any())
            {
                stk_requireQualificationContent.IsVisible = IsApplication;
                // With four or more required rows the scroll view is fixed at 300 units tall, so
                // the rest scrolls. Three or fewer keep their natural height.
                if (RequrieLookupItems.Count > 3)
                {
                    sroll_requireQualification.HeightRequest = 300;
                }

                foreach (var item in RequrieLookupItems)
                {
                    // Marking each required item HasApplication hides the chip's remove icon,
                    // shows the "Bilmiyorum" label, and makes row taps ignore the item.
                    item.HasApplication = true;
                    RenderRequireQualification(item);
                }
            }

            if (ShowFirstLoad)
            {
                await DownloadLookupData();
            }

            // Runs after the first download, but it also starts another download of its own when
            // Keyword is already set.
            FillAvailableItems();
        }

        /// <summary>
        /// Maps LookupServiceType to one lookup implementation. A type with no branch leaves
        /// LookupService unchanged.
        /// </summary>
        private void GetLookupService()
        {
            if (LookupServiceType == Constants.LookupServiceTypes.School)
            {
                LookupService = new GetSchools();
            }
            else if (LookupServiceType == Constants.LookupServiceTypes.Company)
            {
                LookupService = new GetCompanies();
            }
            else if (LookupServiceType == Constants.LookupServiceTypes.SchoolDivision)
            {
                LookupService = new GetSchoolDivision();
            }
            else if (LookupServiceType == Constants.LookupServiceTypes.Qualifications)
            {
                LookupService = new GetQualifications();
            }
            else if (LookupServiceType == Constants.LookupServiceTypes.Certifications)
            {
                LookupService = new GetCertifications();
            }
            else if (LookupServiceType == Constants.LookupServiceTypes.HandicappedReasons)
            {
                LookupService = new GetHandicappedReasons();
            }
        }

        /// <summary>
        /// Every property setter below follows the same pattern: an equal value, compared ordinally
        /// for strings, returns early, so OnPropertyChanged fires only on a real change.
        /// </summary>
        public string LookupTitle
        {
            get { return lookupTitle; }
            set
            {
                if (string.Equals(lookupTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                lookupTitle = value;
                OnPropertyChanged("LookupTitle");
            }
        }

        public string PlaceholderText
        {
            get { return placeholderText; }
            set
            {
                if (string.Equals(placeholderText, value, StringComparison.Ordinal))
                {
                    return;
                }

                placeholderText = value;
                OnPropertyChanged("PlaceholderText");
            }
        }

        public Constants.LookupServiceTypes LookupServiceType
        {
            get { return lookupServiceType; }
            set
            {
                if (lookupServiceType == value)
                {
                    return;
                }

                lookupServiceType = value;
                OnPropertyChanged("LookupServiceType");
            }
        }

        public string MessageName
        {
            get { return messageName; }
            set
            {
                if (string.Equals(messageName, value, StringComparison.Ordinal))
                {
                    return;
                }

                messageName = value;
                OnPropertyChanged("MessageName");
            }
        }

        public bool MultiSelectable
        {
            get { return multiSelectable; }
            set
            {
                if (multiSelectable == value)
                {
                    return;
                }

                multiSelectable = value;
                OnPropertyChanged("MultiSelectable");
            }
        }

        public bool OnlyTextSupport
        {
            get { return onlyTextSupport; }
            set
            {
                if (onlyTextSupport == value)
                {
                    return;
                }

                onlyTextSupport = value;
                OnPropertyChanged("OnlyTextSupport");
            }
        }

        public int MaxLength
        {
            get { return maxLength; }
            set
            {
                if (maxLength == value)
                {
                    return;
                }

                maxLength = value;
                OnPropertyChanged("MaxLength");
            }
        }

        public bool IsApplication
        {
            get { return isApplication; }
            set
            {
                if (isApplication == value)
                {
                    return;
                }

                isApplication = value;
                OnPropertyChanged("IsApplication");
            }
        }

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
                OnPropertyChanged("ApplicationId");
            }
        }

        public Guid JobID
        {
            get { return jobID; }
            set
            {
                if (jobID == value)
                {
                    return;
                }

                jobID = value;
                OnPropertyChanged("JobID");
            }
        }

        /// <summary>
        /// Compared with object Equals. RunMessageCenter passes this value along with the selection
        /// on one message channel.
        /// </summary>
        public ApplicationContainerPage SelectedApplication
        {
            get { return selectedApplication; }
            set
            {
                if (Equals(selectedApplication, value))
                {
                    return;
                }

                selectedApplication = value;
                OnPropertyChanged("SelectedApplication");
            }
        }

        /// <summary>
        /// Read only by BuildUI. Setting it to false skips the first download when the page
        /// appears.
        /// </summary>
        public bool ShowFirstLoad
        {
            get { return showFirstLoad; }
            set
            {
                if (showFirstLoad == value)
                {
                    return;
                }

                showFirstLoad = value;
                OnPropertyChanged("ShowFirstLoad");
            }
        }

        #region Bindable

        /// <summary>
        /// Set by Keyword_TextChanged once the text has at least three characters, and by a chip's
        /// edit icon. DownloadLookupData snapshots it to detect a newer search that arrived during
        /// a request.
        /// </summary>
        public string Keyword
        {
            get { return keyword; }
            set
            {
                if (string.Equals(keyword, value, StringComparison.Ordinal))
                {
                    return;
                }

                keyword = value;
                OnPropertyChanged("Keyword");
            }
        }

        #endregion [Bindable]

        /// <summary>
        /// A tapped list row toggles its selection. The row object itself is passed on, so icon
        /// changes made later show on that same row.
        /// </summary>
        private void LookupSelectViewTapped(object sender, ItemTappedEventArgs e)
        {
            LookupItemModel selectedItem = e.Item as LookupItemModel;
            ChangedHandler(selectedItem);
        }

        /// <summary>
        /// Toggles an entry. A free-text item counts as selected when an OnlyText selection has the
        /// same text, ignoring case: with "Java" selected, tapping "JAVA" removes it. A catalogue
        /// item counts as selected when any selection has its Value.
        /// </summary>
        private void ChangedHandler(LookupItemModel selectedItem)
        {
            if (selectedItem.OnlyText)
            {
                if (AvailableLookupItems.Any(z => z.Text.ToLower().Equals(selectedItem.Text.ToLower()) && z.OnlyText))
                {
                    RemoveSelectedItem(selectedItem);
                }
                else
                {
                    AddSelectedItem(selectedItem);
                }
            }
            else
            {
                if (AvailableLookupItems.Any(z => z.Value.Equals(selectedItem.Value)))
                {
                    RemoveSelectedItem(selectedItem);
                }
                else
                {
                    AddSelectedItem(selectedItem);
                }
            }
        }

        /// <summary>
        /// Clears the "not found" message, rewrites the entry text with UppercaseWords, and reads
        /// the rewritten text back as the search term.
        /// </summary>
        private async void Keyword_TextChanged(object sender, TextChangedEventArgs e)
        {
            stack_RecordNotFound.IsVisible = false;
            ((Entry)sender).Text = ((Entry)sender).Text.UppercaseWords();

            var text = ((Entry)sender).Text;
            // Searches only from three characters: "ab" just clears the results, while "abc" sets
            // Keyword and downloads page 0. Short text leaves Keyword at the last term that was
            // searched.
            if (text.Length > 2)
            {
                Keyword = text;
                LookupsDatas.Clear();
                qualificationStk.Children.Clear();
                await DownloadLookupData();
            }
            else
            {
                qualificationStk.Children.Clear();
                LookupsDatas.Clear();
            }
        }

        /// <summary>
        /// Infinite scroll. When the last row in LookupsDatas becomes visible, the next page is
        /// fetched. Nothing happens while a request is running or the list is empty.
        /// </summary>
        private async void LookupData_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (IsBusyPage || LookupsDatas.Count == 0)
            {
                return;
            }

            if (e.Item as LookupItemModel == LookupsDatas[LookupsDatas.Count - 1])
            {
                await LoadMoreLookupDatas();
            }
        }

        /// <summary>
        /// Rows shown by the ListView. Downloads and load-more append to this collection; a search
        /// clears it rather than replacing the instance.
        /// </summary>
        public ObservableCollection<LookupItemModel> LookupsDatas
        {
            get { return lookupsDatas; }
            set
            {
                if (Equals(LookupsDatas, value))
                {
                    return;
                }

                lookupsDatas = value;
                OnPropertyChanged("LookupsDatas");
            }
        }
        ObservableCollection<LookupItemModel> lookupsDatas;

        /// <summary>
        /// Fetches the next page for the current Keyword. With 40 rows loaded and PageSize 20, it
        /// asks for page 40 / 20 = 2; DownloadLookupData asks for page 0. It stops once the rows
        /// already loaded reach TotalLookupDataCount.
        /// </summary>
        private async Task LoadMoreLookupDatas()
        {
            if (!IsBusyPage)
            {
                // Setting IsBusyPage first keeps ItemAppearing and DownloadLookupData from
                // starting a second request while this one is pending.
                IsBusyPage = true;

                if (LookupsDatas.Count >= TotalLookupDataCount)
                {
                    IsBusyPage = false;
                    return;
                }

                int actualCount = LookupsDatas.Count / PageSize;
                LookupDataModel lookupData = await LookupService.GetLookupDatas(actualCount, PageSize, Keyword);

                TotalLookupDataCount = lookupData.TotalCount;

                // Marks rows that are already selected before they are added, so they appear
                // checked as soon as they show.
                CheckAvailableSelectedOptions(lookupData.Lookups);

                if (lookupData.Lookups.Any())
                {
                    foreach (var item in lookupData.Lookups)
                    {
                        // A matching selection that carries a score passes its Score and
                        // HasApplication to the new row. Selections without a score leave the row
                        // untouched.
                        if (AvailableLookupItems.Any(x => x.Value.Equals(item.Value) && x.Score.HasValue))
                        {
                            var availableItem = AvailableLookupItems.FirstOrDefault(x => x.Value.Equals(item.Value) && x.Score.HasValue);
                            item.Score = availableItem.Score;
                            item.HasApplication = availableItem.HasApplication;
                        }
                        lookupsDatas.Add(item);
                    }
                }

                IsBusyPage = false;
            }
        }

        /// <summary>
        /// Total reported by the service for the current keyword. LoadMoreLookupDatas stops paging
        /// once LookupsDatas holds at least this many rows.
        /// </summary>
        private int _totalLookupDataCount;
        public int TotalLookupDataCount
        {
            get { return _totalLookupDataCount; }
            set
            {
                if (_totalLookupDataCount == value)
                {
                    return;
                }

                _totalLookupDataCount = value;
                OnPropertyChanged("TotalLookupDataCount");
            }
        }

        /// <summary>
        /// Single-flight flag shared by DownloadLookupData and LoadMoreLookupDatas. While it is
        /// true, DownloadLookupData does nothing and ItemAppearing returns early, so a request made
        /// during that time is dropped rather than queued.
        /// </summary>
        public bool IsBusyPage
        {
            get { return _isBusyPage; }
            set
            {
                if (_isBusyPage == value)
                {
                    return;
                }

                _isBusyPage = value;
                OnPropertyChanged("IsBusyPage");
            }
        }
        bool _isBusyPage;

        /// <summary>
        /// Loads page 0 for the current Keyword and draws it, either as ListView rows or, for
        /// qualifications, as custom rows in qualificationStk. Callers clear LookupsDatas and
        /// qualificationStk first when starting a new search.
        /// </summary>
        private async Task DownloadLookupData()
        {
            stack_RecordNotFound.IsVisible = false;
            if (!IsBusyPage)
            {
                IsBusyPage = true;
                // Snapshot of the term that is actually sent, compared against Keyword once the
                // reply arrives.
                string requestedKeyword = Keyword;
                LookupDataModel lookupData;
                try
                {
                    // The finally block clears the busy flag even when the service throws, so the
                    // page can search again. The exception still goes to the caller.
                    lookupData = await LookupService.GetLookupDatas(0, PageSize, requestedKeyword);
                }
                finally
                {
                    IsBusyPage = false;
                }

                // A newer keyword arrived while this request was pending, so its rows are dropped
                // and the latest keyword is searched instead.
                if (!string.Equals(requestedKeyword, Keyword, StringComparison.Ordinal))
                {
                    await DownloadLookupData();
                    return;
                }

                // The total is stored before the free-text row is inserted, so it counts only the
                // service's results.
                TotalLookupDataCount = lookupData.TotalCount;
                // The free-text "add new" row is offered only when OnlyTextSupport is on and the
                // type is not Qualifications. It is inserted at index 0 of the results.
                if (OnlyTextSupport && LookupServiceType != Constants.LookupServiceTypes.Qualifications)
                {
                    AddNewOptionFromKeyword(lookupData.Lookups);
                }

                CheckAvailableSelectedOptions(lookupData.Lookups);

                // Qualifications use hand-built rows in sroll_qualification instead of the
                // ListView, and exactly one of the two views is visible after each download.
                bool isQualification = LookupServiceType == Constants.LookupServiceTypes.Qualifications;
                listView.IsVisible = !isQualification;
                sroll_qualification.IsVisible = isQualification;

                if (lookupData.Lookups.Any())
                {
                    foreach (var item in lookupData.Lookups)
                    {
                        if (isQualification)
                        {
                            // For qualification rows, any selection with the same Value passes on
                            // its Score and HasApplication, even when the score is null.
                            var availableItem = AvailableLookupItems.FirstOrDefault(x => x.Value == item.Value);
                            if (availableItem != null)
                            {
                                item.Score = availableItem.Score;
                                item.HasApplication = availableItem.HasApplication;
                            }
                            // RenderQualification appends to qualificationStk, so rows from
                            // earlier searches stay unless the caller cleared the stack.
                            RenderQualification(item);
                        }
                        else
                        {
                            if (AvailableLookupItems.Any(x => x.Value.Equals(item.Value) && x.Score.HasValue))
                            {
                                var availableItem = AvailableLookupItems.FirstOrDefault(x => x.Value.Equals(item.Value) && x.Score.HasValue);
                                item.Score = availableItem.Score;
                                item.HasApplication = availableItem.HasApplication;
                            }

                            // A row whose Value is already listed is not added twice, so a
                            // repeated page leaves the ListView unchanged.
                            if (!LookupsDatas.Any(z => z.Value.Equals(item.Value)))
                            {
                                LookupsDatas.Add(item);
                            }
                        }
                    }
                }

                IsBusyPage = false;
            }
        }

        /// <summary>
        /// Only ever sets the red checkbox icon; it never sets gray. Catalogue rows match a
        /// selection with the same non-empty Value and OnlyText flag. Rows with an empty Value
        /// match by exact, case-sensitive Text, unlike the case-insensitive toggle in
        /// ChangedHandler.
        /// </summary>
        private void CheckAvailableSelectedOptions(List<LookupItemModel> lookups)
        {
            if (AvailableLookupItems.Any())
            {
                foreach (var item in lookups)
                {
                    if (AvailableLookupItems.Any(z => (z.Value != Guid.Empty) && z.Value.Equals(item.Value) && z.OnlyText == item.OnlyText))
                    {
                        item.IconType = "ic_checkbox_red.svg";
                    }
                    else if (AvailableLookupItems.Any(z => z.Value == Guid.Empty && z.Text.Equals(item.Text) && z.OnlyText == item.OnlyText))
                    {
                        item.IconType = "ic_checkbox_red.svg";
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds chips from the current selection. When Keyword is already set, it also
        /// refreshes the results through a queued download.
        /// </summary>
        private void FillAvailableItems()
        {
            stack_RecordNotFound.IsVisible = false;

            if (!string.IsNullOrEmpty(Keyword))
            {
                LookupsDatas.Clear();
                qualificationStk.Children.Clear();

                // Queued on the main thread and not awaited, so the chips below are built before
                // this download starts.
                Device.BeginInvokeOnMainThread(async () => await DownloadLookupData());
            }

            if (AvailableLookupItems.Any())
            {
                // Reverses the list in place, so chips are built from the last entry to the first.
                // Each chip is created from a copy of the entry, not from the original object.
                AvailableLookupItems.Reverse();
                foreach (var item in AvailableLookupItems.ConvertAll(z => new LookupItemModel
                {
                    IconType = z.IconType,
                    Value = z.Value,
                    Text = z.Text,
                    DisplayText = z.DisplayText,
                    Score = z.Score,
                    HasApplication = z.HasApplication
                }))
                {
                    // In multi-select mode each copy matches an existing entry, so only a chip is
                    // added and the list keeps its count. In single-select mode AddSelectedItem
                    // clears the list first, so the list ends up holding just the last copy.
                    AddSelectedItem(item);
                }
            }
        }

        /// <summary>
        /// Adds an entry to the selection and draws a chip for it. In single-select mode it first
        /// removes all chips and selections and grays every red row, then re-checks the row that
        /// matches the new item.
        /// </summary>
        private void AddSelectedItem(LookupItemModel selectedItem)
        {
            if (!MultiSelectable)
            {
                flex_SelectedItems.Children.Clear();

                AvailableLookupItems.Clear();
                foreach (var empty in LookupsDatas.Where(z => z.IconType.Equals("ic_checkbox_red.svg")))
                {
                    empty.IconType = "ic_checkbox_gray.svg";
                }

                if (selectedItem.OnlyText)
                {
                    var newOption = LookupsDatas.FirstOrDefault(z => z.Value == Guid.Empty && z.Text.Equals(selectedItem.Text) && z.OnlyText);
                    if (newOption != null)
                    {
                        newOption.IconType = "ic_checkbox_red.svg";
                    }
                }
                else
                {
                    var newOption = LookupsDatas.FirstOrDefault(z => (z.Value != Guid.Empty) && (z.Value.Equals(selectedItem.Value) && !z.OnlyText));
                    if (newOption != null)
                    {
                        newOption.IconType = "ic_checkbox_red.svg";
                    }
                }
            }

            // Prevents duplicate selections: a free-text item matches by exact Text and a
            // catalogue item by Value. The chip below is still drawn even when the item was
            // already selected.
            if (!AvailableLookupItems.Any(z => (z.OnlyText && z.Text.Equals(selectedItem.Text)) || (!z.OnlyText && z.Value.Equals(selectedItem.Value))))
            {
                AvailableLookupItems.Add(selectedItem);
            }
            selectedItem.IconType = "ic_checkbox_red.svg";

            // The chip's BindingContext is the selected item. RemoveSelectedItem finds the chip to
            // remove through this binding context.
            var wrap = new StackLayout
            {
                Spacing = 0,
                Padding = 0,
                Margin = new Thickness(0, 10, 10, 0),
                BindingContext = selectedItem,
                HorizontalOptions = LayoutOptions.Fill,
            };

            var frame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                Margin = 0,
                CornerRadius = 5,
                IsClippedToBounds = true,
            };

            wrap.Children.Add(frame);

            StackLayout stack = new StackLayout
            {
                BackgroundColor = Statics.WelvetoWrapItemBackgroundGray,
                Padding = new Thickness(20, 10, 10, 10),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                Margin = 0
            };

            frame.Content = stack;

            Label lbl = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                TextColor = Statics.WelvetoFontDarkGray,
                Text = selectedItem.Text
            };

            stack.Children.Add(lbl);

            // A positive Score draws that many red stars: a Score of 3 gives three. A Score of 0
            // shows the "Bilmiyorum" badge, and a null Score shows neither. Because the loop runs
            // while i <= Score, a Score of 2.5 gives two stars.
            if (selectedItem.Score.HasValue)
            {
                if (selectedItem.Score.Value > 0)
                {
                    for (int i = 1; i <= selectedItem.Score; i++)
                    {
                        SvgCachedImage svg = new SvgCachedImage
                        {
                            Margin = new Thickness(10, 0, 0, 0),
                            Source = "ic_star_red.svg",
                            WidthRequest = 16,
                            VerticalOptions = LayoutOptions.Start
                        };
                        stack.Children.Add(svg);
                    }
                }
                else
                {
                    var notKnowLabel = new Label
                    {
                        Margin = new Thickness(10, 0, 0, 0),
                        Padding = new Thickness(10, 5),
                        LineBreakMode = LineBreakMode.TailTruncation,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 10,
                        TextColor = Statics.WelvetoWhite,
                        BackgroundColor = Statics.WelvetoRed,
                        Text = "Bilmiyorum"
                    };
                    stack.Children.Add(notKnowLabel);
                }
            }

            // Only catalogue items, with a non-empty Value, get an edit icon. Tapping it runs a
            // fresh search using the item's DisplayText.
            if (selectedItem.Value != Guid.Empty)
            {
                SvgCachedImage selectedIcon = new SvgCachedImage
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    Source = SvgImageSource.FromFile(@"ic_edit_gray.svg"),
                    WidthRequest = 16,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += async (sender, e) =>
                {
                    stack_RecordNotFound.IsVisible = false;
                    // A DisplayText of one or two characters is ignored, matching the
                    // three-character threshold in Keyword_TextChanged.
                    if (selectedItem.DisplayText.Length == 0 || selectedItem.DisplayText.Length > 2)
                    {
                        Keyword = selectedItem.DisplayText;
                        LookupsDatas.Clear();
                        qualificationStk.Children.Clear();
                        await DownloadLookupData();
                    }
                };
                selectedIcon.GestureRecognizers.Add(tapGesture);
                stack.Children.Add(selectedIcon);
            }

            // Items marked HasApplication get no remove icon, so their chip cannot be removed from
            // the chip row.
            if (!selectedItem.HasApplication)
            {
                SvgCachedImage removeIcon = new SvgCachedImage
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    Source = SvgImageSource.FromFile(@"ic_close_gray.svg"),
                    WidthRequest = 16,
                    HeightRequest = 16,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += (sender, e) =>
                {
                    RemoveSelectedItem(selectedItem);
                };
                removeIcon.GestureRecognizers.Add(tapGesture);
                stack.Children.Add(removeIcon);
            }

            flex_SelectedItems.Children.Add(wrap);
            // Not awaited. It scrolls the chip row to its end so the newest chip is visible.
            scroll_SelectedItems.ScrollToAsync(flex_SelectedItems, ScrollToPosition.End, true);
        }

        /// <summary>
        /// Keeps three places in step: the selection list, the checkbox icon of the matching result
        /// row, and the chip. Free-text items are matched by exact Text among OnlyText entries, and
        /// catalogue items by Value. Each place loses only its first match.
        /// </summary>
        private void RemoveSelectedItem(LookupItemModel selectedItem)
        {
            if (selectedItem.OnlyText)
            {
                LookupItemModel deletedItem = AvailableLookupItems.FirstOrDefault(z => z.Text.Equals(selectedItem.Text) && z.OnlyText);
                if (deletedItem != null)
                {
                    AvailableLookupItems.Remove(deletedItem);
                }

                var notSelectedItem = LookupsDatas.FirstOrDefault(z => z.Text.Equals(selectedItem.Text) && z.OnlyText);
                if (notSelectedItem != null)
                {
                    notSelectedItem.IconType = "ic_checkbox_gray.svg";
                }

                // Every child of flex_SelectedItems is built by AddSelectedItem with a
                // LookupItemModel binding context, so this cast finds the chip by that item.
                View wrap = flex_SelectedItems.Children.FirstOrDefault(z => (z.BindingContext as LookupItemModel).Text.Equals(selectedItem.Text) && (z.BindingContext as LookupItemModel).OnlyText);
                if (wrap != null)
                {
                    flex_SelectedItems.Children.Remove(wrap);
                }
            }
            else
            {
                LookupItemModel deletedItem = AvailableLookupItems.FirstOrDefault(z => z.Value.Equals(selectedItem.Value));
                if (deletedItem != null)
                {
                    AvailableLookupItems.Remove(deletedItem);
                }

                LookupItemModel notSelectedItem = LookupsDatas.FirstOrDefault(z => z.Value.Equals(selectedItem.Value));
                if (notSelectedItem != null)
                {
                    notSelectedItem.IconType = "ic_checkbox_gray.svg";
                }

                View wrap = flex_SelectedItems.Children.FirstOrDefault(z => (z.BindingContext as LookupItemModel).Value.Equals(selectedItem.Value));
                if (wrap != null)
                {
                    flex_SelectedItems.Children.Remove(wrap);
                }
            }
        }

        /// <summary>
        /// When Keyword is set and no result has the same text, ignoring case, a free-text row is
        /// put first. For "Acme" with no matching result, the new row has Text "Acme" and sits at
        /// index 0.
        /// </summary>
        private void AddNewOptionFromKeyword(List<LookupItemModel> lookups)
        {
            if (!string.IsNullOrEmpty(Keyword) && !lookups.Any(z => z.Text.ToLower().Equals(Keyword.ToLower())))
            {
                LookupItemModel newOption = new LookupItemModel
                {
                    IconType = "ic_checkbox_gray.svg",
                    Text = Keyword
                };

                // If that text is already selected, the row reuses the stored DisplayText and
                // shows checked. Otherwise it shows the "Yeni Ekle" prompt with the keyword.
                if (AvailableLookupItems.Any(z => z.Text.ToLower().Equals(Keyword.ToLower())))
                {
                    newOption.DisplayText = AvailableLookupItems.Where(z => z.Text.ToLower().Equals(Keyword.ToLower())).FirstOrDefault().DisplayText;
                    newOption.IconType = "ic_checkbox_red.svg";
                }
                else
                {
                    newOption.DisplayText = $"Yeni Ekle '{Keyword}'";
                }

                lookups.Insert(0, newOption);
            }
        }

        /// <summary>
        /// Finishes the page. It first checks that every required qualification has a Score, then
        /// sends the selection according to MessageName.
        /// </summary>
        private async Task RunMessageCenter()
        {
            bool iscontunie = true;
            if (LookupServiceType == Constants.LookupServiceTypes.Qualifications && IsApplication && RequrieLookupItems.Any())
            {
                // A Score of 0, set by the "Bilmiyorum" label, counts as scored; only a null Score
                // blocks Add.
                iscontunie = !RequrieLookupItems.Any(x => x.Score.HasValue.Equals(false));
                if (!iscontunie)
                {
                    // Scrolls to the first unscored required row, using 100 units per row. If the
                    // third row (index 2) is unscored, it scrolls to y = 200. The page stays open.
                    var notScored = RequrieLookupItems.Select(x => x.Score.HasValue).ToList().IndexOf(false);
                    await sroll_requireQualification.ScrollToAsync(0, notScored * 100, true);
                }
            }

            if (iscontunie)
            {
                // With no MessageName the page simply closes, and the selection is not sent
                // anywhere.
                if (string.IsNullOrEmpty(MessageName))
                {
                    await Navigation.PopModalAsync();
                    return;
                }
                if (MessageName.Equals("ApplicationDetailJobQualificationsMessageCenter"))
                {
                    // On this channel a new LookupSearchPage instance carries both the selection
                    // and SelectedApplication, because the message takes one argument. The list
                    // reference is passed on as it is, not copied.
                    MessagingCenter.Send(this, MessageName, new LookupSearchPage
                    {
                        AvailableLookupItems = this.AvailableLookupItems,
                        SelectedApplication = SelectedApplication
                    });
                    await Navigation.PopModalAsync();
                }
                else if (MessageName.Equals("CertificationsMessageCenter"))
                {
                    // Certifications are saved here rather than sent as a message, and
                    // AddCertifika closes the page only when the save succeeds.
                    await AddCertifika(AvailableLookupItems);
                }
                else
                {
                    MessagingCenter.Send(this, MessageName, AvailableLookupItems);
                    await Navigation.PopModalAsync();
                }
            }
        }

        /// <summary>
        /// Splits the selection: free-text items go into ApplicantOtherCertifications as plain
        /// names, and catalogue items become entries with Id and Name. The update runs through
        /// viewmodel.Run, and the modal closes only when Run returns true, so on failure the user
        /// stays on the page with the selection unchanged.
        /// </summary>
        private async Task AddCertifika(List<LookupItemModel> selectedItems)
        {
            CompetenceViewViewModel viewmodel = new CompetenceViewViewModel();
            viewmodel.ApplicantCertifications = new GetApplicantCertificationsResponseModel();

            foreach (var item in selectedItems)
            {
                if (item.OnlyText)
                {
                    viewmodel.ApplicantCertifications.ApplicantOtherCertifications.Add(item.Text);
                }
                else
                {
                    viewmodel.ApplicantCertifications.ApplicantCertifications.Add(new ApplicantCertificationItemModel()
                    {
                        Id = item.Value,
                        Name = item.Text
                    });
                }
            }

            if (await viewmodel.Run(viewmodel.UpdateCertifications()))
            {
                await Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Draws one qualification result as a three-row grid: a header with checkbox, name and
        /// optional info icon, a rating row, and a message row that starts at zero height. The
        /// checked state and score come from the selection entry with the same Value.
        /// </summary>
        private void RenderQualification(LookupItemModel item)
        {
            bool isSelected = false;
            decimal? score = null;

            if (AvailableLookupItems.Any(x => x.Value == item.Value))
            {
                var availableItem = AvailableLookupItems.FirstOrDefault(x => x.Value == item.Value);
                isSelected = true;
                score = availableItem.Score;
            }

            Grid g = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition{ Height= GridLength.Star},
                    new RowDefinition{ Height= GridLength.Star},
                    new RowDefinition{ Height= 0}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = GridLength.Star},
                },
                Padding = new Thickness(20, 5),
                BackgroundColor = Statics.WelvetoLookupBackgroundGray,
            };

            Label labelMessage = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
            };
            // Row 2 shows the level text or the must-fill warning, and handlers open and collapse
            // it by changing the row height.
            g.Children.Add(labelMessage, 0, 2);

            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };

            SvgCachedImage svg = new SvgCachedImage
            {
                Source = $"ic_checkbox_{(isSelected ? "red" : "gray")}.svg",
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center
            };

            Label lblQualification = new Label
            {
                TextColor = Statics.WelvetoFontGray,
                Text = item.DisplayText,
                Margin = new Thickness(20, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            stack.Children.Add(svg);
            stack.Children.Add(lblQualification);

            // The info icon appears only when the item has a Description, which is shown in an
            // alert on the main thread.
            if (!string.IsNullOrEmpty(item.Description))
            {
                SvgCachedImage svgInfo = new SvgCachedImage
                {
                    Source = "ic_info_red.svg",
                    WidthRequest = 20,
                    HeightRequest = 20,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };

                stack.Children.Add(svgInfo);

                TapGestureRecognizer tapGestureInfo = new TapGestureRecognizer();
                tapGestureInfo.Tapped += (sender, e) =>
                {
                    Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.Alert(new AlertConfig
                    {
                        Message = item.Description,
                        Title = AppResources.Description,
                        OkText = AppResources.Ok
                    }));
                };
                svgInfo.GestureRecognizers.Add(tapGestureInfo);
            }

            StackLayout raiting = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start
            };

            Label raitingLabel = new Label
            {
                Padding = new Thickness(10, 5),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 10,
                TextColor = Statics.WelvetoWhite,
                BackgroundColor = (score.HasValue && score.Value == 0) ? Statics.WelvetoRed : Statics.WelvetoEntryPlaceHolderGray,
                Text = "Bilmiyorum"
            };

            // Star n is red when the score is at least n, so a score of 3 lights stars one to
            // three. Star five needs a score of exactly 5.
            SvgCachedImage star1 = new SvgCachedImage
            {
                Source = $"ic_star_{(score.HasValue && score.Value >= 1 ? "red" : "gray")}.svg",
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
            };

            SvgCachedImage star2 = new SvgCachedImage
            {
                Source = $"ic_star_{(score.HasValue && score.Value >= 2 ? "red" : "gray")}.svg",
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };

            SvgCachedImage star3 = new SvgCachedImage
            {
                Source = $"ic_star_{(score.HasValue && score.Value >= 3 ? "red" : "gray")}.svg",
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };

            SvgCachedImage star4 = new SvgCachedImage
            {
                Source = $"ic_star_{(score.HasValue && score.Value >= 4 ? "red" : "gray")}.svg",
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };

            SvgCachedImage star5 = new SvgCachedImage
            {
                Source = $"ic_star_{(score.HasValue && score.Value == 5 ? "red" : "gray")}.svg",
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };

            // Choosing "Bilmiyorum" records a score of 0: all stars gray, the checkbox red, and
            // the message row collapsed.
            TapGestureRecognizer raitingLabelTapGesture = new TapGestureRecognizer();
            raitingLabelTapGesture.Tapped += (sender, e) =>
            {
                // Removing before setting the score and calling ChangedHandler makes
                // ChangedHandler find no match and add the item again. This replaces the old chip
                // with one showing the new score.
                RemoveSelectedItem(item);
                item.Score = 0;
                raitingLabel.BackgroundColor = Statics.WelvetoRed;
                star1.Source = "ic_star_gray.svg";
                star2.Source = "ic_star_gray.svg";
                star3.Source = "ic_star_gray.svg";
                star4.Source = "ic_star_gray.svg";
                star5.Source = "ic_star_gray.svg";
                svg.Source = "ic_checkbox_red.svg";
                labelMessage.Text = string.Empty;
                g.RowDefinitions[2].Height = 0;
                ChangedHandler(item);
            };
            raitingLabel.GestureRecognizers.Add(raitingLabelTapGesture);

            // The star handlers share one pattern. Star n sets Score to n, reddens stars one to n,
            // grays the rest, checks the box, and opens row 2 with the level name for n.
            TapGestureRecognizer tapStarOne = new TapGestureRecognizer();
            tapStarOne.Tapped += (sender, e) =>
            {
                int stars = 1;
                // Remove, set the score, then toggle: this replaces any earlier selection of this
                // item, so the chip is redrawn with one star.
                RemoveSelectedItem(item);
                item.Score = stars;
                raitingLabel.BackgroundColor = Statics.WelvetoEntryPlaceHolderGray;
                star1.Source = "ic_star_red.svg";
                star2.Source = "ic_star_gray.svg";
                star3.Source = "ic_star_gray.svg";
                star4.Source = "ic_star_gray.svg";
                star5.Source = "ic_star_gray.svg";
                svg.Source = "ic_checkbox_red.svg";
                labelMessage.TextColor = Statics.WelvetoFontGray;
                labelMessage.FormattedText = new FormattedString();
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Seviye - " });
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Başlangıç", TextColor = Statics.WelvetoRed });
                g.RowDefinitions[2].Height = GridLength.Star;
                ChangedHandler(item);
            };
            star1.GestureRecognizers.Add(tapStarOne);

            TapGestureRecognizer tapStarTwo = new TapGestureRecognizer();
            // Score 2 lights two stars, and the level span reads "Sınırlı".
            tapStarTwo.Tapped += (sender, e) =>
            {
                int stars = 2;
                RemoveSelectedItem(item);
                item.Score = stars;
                raitingLabel.BackgroundColor = Statics.WelvetoEntryPlaceHolderGray;
                star1.Source = "ic_star_red.svg";
                star2.Source = "ic_star_red.svg";
                star3.Source = "ic_star_gray.svg";
                star4.Source = "ic_star_gray.svg";
                star5.Source = "ic_star_gray.svg";
                svg.Source = "ic_checkbox_red.svg";
                labelMessage.TextColor = Statics.WelvetoFontGray;
                labelMessage.FormattedText = new FormattedString();
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Seviye - " });
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Sınırlı", TextColor = Statics.WelvetoRed });
                g.RowDefinitions[2].Height = GridLength.Star;
                ChangedHandler(item);
            };
            star2.GestureRecognizers.Add(tapStarTwo);

            TapGestureRecognizer tapStarThree = new TapGestureRecognizer();
            // Score 3 lights three stars, and the level span reads "Orta".
            tapStarThree.Tapped += (sender, e) =>
            {
                int stars = 3;
                RemoveSelectedItem(item);
                item.Score = stars;
                raitingLabel.BackgroundColor = Statics.WelvetoEntryPlaceHolderGray;
                star1.Source = "ic_star_red.svg";
                star2.Source = "ic_star_red.svg";
                star3.Source = "ic_star_red.svg";
                star4.Source = "ic_star_gray.svg";
                star5.Source = "ic_star_gray.svg";
                svg.Source = "ic_checkbox_red.svg";
                labelMessage.TextColor = Statics.WelvetoFontGray;
                labelMessage.FormattedText = new FormattedString();
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Seviye - " });
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Orta", TextColor = Statics.WelvetoRed });
                g.RowDefinitions[2].Height = GridLength.Star;
                ChangedHandler(item);
            };
            star3.GestureRecognizers.Add(tapStarThree);

            TapGestureRecognizer tapStarFour = new TapGestureRecognizer();
            // Score 4 lights four stars, and the level span reads "İyi".
            tapStarFour.Tapped += (sender, e) =>
            {
                int stars = 4;
                RemoveSelectedItem(item);
                item.Score = stars;
                raitingLabel.BackgroundColor = Statics.WelvetoEntryPlaceHolderGray;
                star1.Source = "ic_star_red.svg";
                star2.Source = "ic_star_red.svg";
                star3.Source = "ic_star_red.svg";
                star4.Source = "ic_star_red.svg";
                star5.Source = "ic_star_gray.svg";
                svg.Source = "ic_checkbox_red.svg";
                labelMessage.TextColor = Statics.WelvetoFontGray;
                labelMessage.FormattedText = new FormattedString();
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Seviye - " });
                labelMessage.FormattedText.Spans.Add(new Span { Text = "İyi", TextColor = Statics.WelvetoRed });
                g.RowDefinitions[2].Height = GridLength.Star;
                ChangedHandler(item);
            };
            star4.GestureRecognizers.Add(tapStarFour);

            TapGestureRecognizer tapStarFive = new TapGestureRecognizer();
            // Score 5 lights all stars, and the level span reads "İleri".
            tapStarFive.Tapped += (sender, e) =>
            {
                int stars = 5;
                RemoveSelectedItem(item);
                item.Score = stars;
                raitingLabel.BackgroundColor = Statics.WelvetoEntryPlaceHolderGray;
                star1.Source = "ic_star_red.svg";
                star2.Source = "ic_star_red.svg";
                star3.Source = "ic_star_red.svg";
                star4.Source = "ic_star_red.svg";
                star5.Source = "ic_star_red.svg";
                svg.Source = "ic_checkbox_red.svg";
                labelMessage.TextColor = Statics.WelvetoFontGray;
                labelMessage.FormattedText = new FormattedString();
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Seviye - " });
                labelMessage.FormattedText.Spans.Add(new Span { Text = "İleri", TextColor = Statics.WelvetoRed });
                g.RowDefinitions[2].Height = GridLength.Star;
                ChangedHandler(item);
            };
            star5.GestureRecognizers.Add(tapStarFive);

            // Tapping the header never selects by itself; a level must be chosen from the rating
            // row. Items marked HasApplication only show a warning.
            TapGestureRecognizer tapGestureStack = new TapGestureRecognizer();
            tapGestureStack.Tapped += (sender, e) =>
            {
                if (item.HasApplication)
                {
                    UserDialogs.Instance.Alert(new AlertConfig
                    {
                        Message = "Bu uzmanlığı silemezsin",
                        Title = AppResources.Warning,
                        OkText = AppResources.Ok
                    });
                    return;
                }

                // A selected row is fully cleared: stars grayed, checkbox gray, message row
                // collapsed, and the entry and its chip removed.
                if (AvailableLookupItems.Any(x => x.Value == item.Value))
                {
                    raitingLabel.BackgroundColor = Statics.WelvetoEntryPlaceHolderGray;
                    star1.Source = "ic_star_gray.svg";
                    star2.Source = "ic_star_gray.svg";
                    star3.Source = "ic_star_gray.svg";
                    star4.Source = "ic_star_gray.svg";
                    star5.Source = "ic_star_gray.svg";
                    svg.Source = "ic_checkbox_gray.svg";
                    g.RowDefinitions[2].Height = 0;
                    RemoveSelectedItem(item);
                }
                else
                {
                    // An unselected row shows the must-fill warning in row 2 and stays unselected.
                    labelMessage.TextColor = Statics.WelvetoRed;
                    labelMessage.Text = "Bu alanı doldurmalısın.";
                    g.RowDefinitions[2].Height = GridLength.Star;
                }

            };
            stack.GestureRecognizers.Add(tapGestureStack);

            // The "Bilmiyorum" option appears only for items marked HasApplication; other rows
            // offer stars only.
            if (item.HasApplication)
            {
                raiting.Children.Add(raitingLabel);
            }
            raiting.Children.Add(star1);
            raiting.Children.Add(star2);
            raiting.Children.Add(star3);
            raiting.Children.Add(star4);
            raiting.Children.Add(star5);

            g.Children.Add(stack, 0, 0);
            g.Children.Add(raiting, 0, 1);

            // Rows are appended in the order results arrive, so a new search must clear
            // qualificationStk first.
            qualificationStk.Children.Add(g);
        }

        /// <summary>
        /// Draws a required qualification in requireQualificationStk using the same grid layout as
        /// RenderQualification. The warning line is shown until a level is chosen, the "Bilmiyorum"
        /// option is always present, and every rating tap also writes the score into the
        /// RequrieLookupItems entry checked by RunMessageCenter.
        /// </summary>
        private void RenderRequireQualification(LookupItemModel item)
        {
            bool isSelected = false;
            decimal? score = null;

            if (AvailableLookupItems.Any(x => x.Value == item.Value))
            {
                var availableItem = AvailableLookupItems.FirstOrDefault(x => x.Value == item.Value);
                isSelected = true;
                score = availableItem.Score;
            }

            Grid g = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition{ Height= GridLength.Star},
                    new RowDefinition{ Height= GridLength.Star},
                    new RowDefinition{ Height= isSelected ? 0 : GridLength.Star}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = GridLength.Star},
                },
                Padding = new Thickness(20, 5),
                BackgroundColor = Statics.WelvetoLookupBackgroundGray,
            };

            // Unselected rows start with the red must-fill warning. Selected rows replace it below
            // with the level name for their stored score.
            Label labelMessage = new Label
            {
                TextColor = Statics.WelvetoRed,
                Text = "Bu alanı doldurmalısın",
                VerticalOptions = LayoutOptions.EndAndExpand,
            };
            if (isSelected)
            {
                labelMessage.TextColor = Statics.WelvetoFontGray;
                labelMessage.FormattedText = new FormattedString();
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Seviye - " });
                string level = "";
                // The switch maps scores 1 to 5 to level names; a Score of 4 gives "İyi". Any
                // other value, including 0 or null, leaves the level span empty.
                switch (item.Score)
                {
                    case 1:
                        level = "Başlangıç";
                        break;
                    case 2:
                        level = "Sınırlı";
                        break;
                    case 3:
                        level = "Orta";
                        break;
                    case 4:
                        level = "İyi";
                        break;
                    case 5:
                        level = "İleri";
                        break;
                }
                g.RowDefinitions[2].Height = GridLength.Star;
                labelMessage.FormattedText.Spans.Add(new Span { Text = level, TextColor = Statics.WelvetoRed });
            }
            g.Children.Add(labelMessage, 0, 2);


            StackLayout stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
            };

            SvgCachedImage svg = new SvgCachedImage
            {
                Source = $"ic_checkbox_{(isSelected ? "red" : "gray")}.svg",
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center
            };

            Label lblQualification = new Label
            {
                TextColor = Statics.WelvetoFontGray,
                Text = item.DisplayText,
                Margin = new Thickness(20, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            stack.Children.Add(svg);
            stack.Children.Add(lblQualification);


            if (!string.IsNullOrEmpty(item.Description))
            {
                SvgCachedImage svgInfo = new SvgCachedImage
                {
                    Source = "ic_info_red.svg",
                    WidthRequest = 20,
                    HeightRequest = 20,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };

                stack.Children.Add(svgInfo);

                TapGestureRecognizer tapGestureInfo = new TapGestureRecognizer();
                tapGestureInfo.Tapped += (sender, e) =>
                {
                    Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.Alert(new AlertConfig
                    {
                        Message = item.Description,
                        Title = AppResources.Description,
                        OkText = AppResources.Ok
                    }));
                };
                svgInfo.GestureRecognizers.Add(tapGestureInfo);
            }

            StackLayout raiting = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start
            };

            Label raitingLabel = new Label
            {
                Padding = new Thickness(10, 5),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 10,
                TextColor = Statics.WelvetoWhite,
                BackgroundColor = (score.HasValue && score.Value == 0) ? Statics.WelvetoRed : Statics.WelvetoEntryPlaceHolderGray,
                Text = "Bilmiyorum"
            };

            SvgCachedImage star1 = new SvgCachedImage
            {
                Source = $"ic_star_{(score.HasValue && score.Value == 1 ? "red" : "gray")}.svg",
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
            };

            SvgCachedImage star2 = new SvgCachedImage
            {
                Source = $"ic_star_{(score.HasValue && score.Value == 2 ? "red" : "gray")}.svg",
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };

            SvgCachedImage star3 = new SvgCachedImage
            {
                Source = $"ic_star_{(score.HasValue && score.Value == 3 ? "red" : "gray")}.svg",
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };

            SvgCachedImage star4 = new SvgCachedImage
            {
                Source = $"ic_star_{(score.HasValue && score.Value == 4 ? "red" : "gray")}.svg",
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };

            SvgCachedImage star5 = new SvgCachedImage
            {
                Source = $"ic_star_{(score.HasValue && score.Value == 5 ? "red" : "gray")}.svg",
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };

            TapGestureRecognizer raitingLabelTapGesture = new TapGestureRecognizer();
            // Choosing "Bilmiyorum" stores a score of 0, which satisfies the required check in
            // RunMessageCenter.
            raitingLabelTapGesture.Tapped += (sender, e) =>
            {
                RemoveSelectedItem(item);
                item.Score = 0;
                raitingLabel.BackgroundColor = Statics.WelvetoRed;
                star1.Source = "ic_star_gray.svg";
                star2.Source = "ic_star_gray.svg";
                star3.Source = "ic_star_gray.svg";
                star4.Source = "ic_star_gray.svg";
                star5.Source = "ic_star_gray.svg";
                svg.Source = "ic_checkbox_red.svg";
                labelMessage.Text = string.Empty;
                g.RowDefinitions[2].Height = 0;

                // Writes the score to the RequrieLookupItems entry with the same Value, because
                // RunMessageCenter checks that list and not the selection.
                var scoredItem = RequrieLookupItems.FirstOrDefault(r => r.Value == item.Value);
                scoredItem.Score = 0;

                ChangedHandler(item);
            };
            raitingLabel.GestureRecognizers.Add(raitingLabelTapGesture);

            TapGestureRecognizer tapStarOne = new TapGestureRecognizer();
            // Like the result rows, star n replaces the selection with Score n. It also copies n
            // into RequrieLookupItems, so this row no longer blocks Add.
            tapStarOne.Tapped += (sender, e) =>
            {
                int stars = 1;
                RemoveSelectedItem(item);
                item.Score = stars;
                raitingLabel.BackgroundColor = Statics.WelvetoEntryPlaceHolderGray;
                star1.Source = "ic_star_red.svg";
                star2.Source = "ic_star_gray.svg";
                star3.Source = "ic_star_gray.svg";
                star4.Source = "ic_star_gray.svg";
                star5.Source = "ic_star_gray.svg";
                svg.Source = "ic_checkbox_red.svg";
                labelMessage.TextColor = Statics.WelvetoFontGray;
                labelMessage.FormattedText = new FormattedString();
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Seviye - " });
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Başlangıç", TextColor = Statics.WelvetoRed });
                g.RowDefinitions[2].Height = GridLength.Star;
                RequrieLookupItems.FirstOrDefault(r => r.Value == item.Value).Score = stars;
                ChangedHandler(item);
            };
            star1.GestureRecognizers.Add(tapStarOne);

            TapGestureRecognizer tapStarTwo = new TapGestureRecognizer();
            tapStarTwo.Tapped += (sender, e) =>
            {
                int stars = 2;
                RemoveSelectedItem(item);
                item.Score = stars;
                raitingLabel.BackgroundColor = Statics.WelvetoEntryPlaceHolderGray;
                star1.Source = "ic_star_red.svg";
                star2.Source = "ic_star_red.svg";
                star3.Source = "ic_star_gray.svg";
                star4.Source = "ic_star_gray.svg";
                star5.Source = "ic_star_gray.svg";
                svg.Source = "ic_checkbox_red.svg";
                labelMessage.TextColor = Statics.WelvetoFontGray;
                labelMessage.FormattedText = new FormattedString();
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Seviye - " });
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Sınırlı", TextColor = Statics.WelvetoRed });
                g.RowDefinitions[2].Height = GridLength.Star;
                RequrieLookupItems.FirstOrDefault(r => r.Value == item.Value).Score = stars;
                ChangedHandler(item);
            };
            star2.GestureRecognizers.Add(tapStarTwo);

            TapGestureRecognizer tapStarThree = new TapGestureRecognizer();
            tapStarThree.Tapped += (sender, e) =>
            {
                int stars = 3;
                RemoveSelectedItem(item);
                item.Score = stars;
                raitingLabel.BackgroundColor = Statics.WelvetoEntryPlaceHolderGray;
                star1.Source = "ic_star_red.svg";
                star2.Source = "ic_star_red.svg";
                star3.Source = "ic_star_red.svg";
                star4.Source = "ic_star_gray.svg";
                star5.Source = "ic_star_gray.svg";
                svg.Source = "ic_checkbox_red.svg";
                labelMessage.TextColor = Statics.WelvetoFontGray;
                labelMessage.FormattedText = new FormattedString();
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Seviye - " });
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Orta", TextColor = Statics.WelvetoRed });
                g.RowDefinitions[2].Height = GridLength.Star;
                RequrieLookupItems.FirstOrDefault(r => r.Value == item.Value).Score = stars;
                ChangedHandler(item);
            };
            star3.GestureRecognizers.Add(tapStarThree);

            TapGestureRecognizer tapStarFour = new TapGestureRecognizer();
            tapStarFour.Tapped += (sender, e) =>
            {
                int stars = 4;
                RemoveSelectedItem(item);
                item.Score = stars;
                raitingLabel.BackgroundColor = Statics.WelvetoEntryPlaceHolderGray;
                star1.Source = "ic_star_red.svg";
                star2.Source = "ic_star_red.svg";
                star3.Source = "ic_star_red.svg";
                star4.Source = "ic_star_red.svg";
                star5.Source = "ic_star_gray.svg";
                svg.Source = "ic_checkbox_red.svg";
                labelMessage.TextColor = Statics.WelvetoFontGray;
                labelMessage.FormattedText = new FormattedString();
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Seviye - " });
                labelMessage.FormattedText.Spans.Add(new Span { Text = "İyi", TextColor = Statics.WelvetoRed });
                g.RowDefinitions[2].Height = GridLength.Star;
                RequrieLookupItems.FirstOrDefault(r => r.Value == item.Value).Score = stars;
                ChangedHandler(item);
            };
            star4.GestureRecognizers.Add(tapStarFour);

            TapGestureRecognizer tapStarFive = new TapGestureRecognizer();
            tapStarFive.Tapped += (sender, e) =>
            {
                int stars = 5;
                RemoveSelectedItem(item);
                item.Score = stars;
                raitingLabel.BackgroundColor = Statics.WelvetoEntryPlaceHolderGray;
                star1.Source = "ic_star_red.svg";
                star2.Source = "ic_star_red.svg";
                star3.Source = "ic_star_red.svg";
                star4.Source = "ic_star_red.svg";
                star5.Source = "ic_star_red.svg";
                svg.Source = "ic_checkbox_red.svg";
                labelMessage.TextColor = Statics.WelvetoFontGray;
                labelMessage.FormattedText = new FormattedString();
                labelMessage.FormattedText.Spans.Add(new Span { Text = "Seviye - " });
                labelMessage.FormattedText.Spans.Add(new Span { Text = "İleri", TextColor = Statics.WelvetoRed });
                g.RowDefinitions[2].Height = GridLength.Star;
                RequrieLookupItems.FirstOrDefault(r => r.Value == item.Value).Score = stars;
                ChangedHandler(item);
            };
            star5.GestureRecognizers.Add(tapStarFive);

            TapGestureRecognizer tapGestureStack = new TapGestureRecognizer();
            // Rows for items marked HasApplication ignore header taps without any alert; other
            // rows clear a selection or show the must-fill warning, as in RenderQualification.
            tapGestureStack.Tapped += (sender, e) =>
            {
                if (item.HasApplication)
                    return;

                if (AvailableLookupItems.Any(x => x.Value == item.Value))
                {
                    raitingLabel.BackgroundColor = Statics.WelvetoEntryPlaceHolderGray;
                    star1.Source = "ic_star_gray.svg";
                    star2.Source = "ic_star_gray.svg";
                    star3.Source = "ic_star_gray.svg";
                    star4.Source = "ic_star_gray.svg";
                    star5.Source = "ic_star_gray.svg";
                    svg.Source = "ic_checkbox_gray.svg";
                    g.RowDefinitions[2].Height = 0;
                    RemoveSelectedItem(item);
                }
                else
                {
                    labelMessage.TextColor = Statics.WelvetoRed;
                    labelMessage.Text = "Bu alanı doldurmalısın.";
                    g.RowDefinitions[2].Height = GridLength.Star;
                }

            };
            stack.GestureRecognizers.Add(tapGestureStack);

            raiting.Children.Add(raitingLabel);
            raiting.Children.Add(star1);
            raiting.Children.Add(star2);
            raiting.Children.Add(star3);
            raiting.Children.Add(star4);
            raiting.Children.Add(star5);

            g.Children.Add(stack, 0, 0);
            g.Children.Add(raiting, 0, 1);

            // Rows go into a separate stack from the search results, so searches that clear
            // qualificationStk leave the required rows in place.
            requireQualificationStk.Children.Add(g);
        }
    }
}
