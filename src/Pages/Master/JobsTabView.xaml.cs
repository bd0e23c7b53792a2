/*
 * Drives the jobs tab: it fills stack layouts with job cards and prestige job cards built from
 * view model results, and wires up the search box, filter button, show-more button and card taps.
 * Paging, filter and search state live in one JobTabViewViewModel. Each new query resets
 * PageNumber to 0, refreshes the header, clears stack_Jobs and calls GetJobList, while show-more
 * calls it with showMore true to append. IsPagePopuped blocks a second modal until a pushed page
 * sends an IsPagePopuped message or the view is refreshed. ClearPage lets a filter with no
 * audience selected keep the emptied lists through the next BuildUI.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using System.Linq;
using ApplicantApp.Services.ApiModels.Job;
using ApplicantApp.Pages.Job.Templates;
using ApplicantApp.Pages.Job;
using ApplicantApp.ViewModels.Job;
using Acr.UserDialogs;
using ApplicantApp.Dependency;


namespace ApplicantApp.Pages.Master
{
    public partial class JobsTabView : ContentView
    {
        #region Properties
        /// <summary>
        /// Set true just before a modal page is pushed and checked by each tap handler that pushes
        /// one, so rapid repeated taps open only one page. It is reset to false by the
        /// IsPagePopuped messages, the filter message, OnAppearingView, BuildUI and PrepareHeader.
        /// </summary>
        bool isPagePopuped;
        public bool IsPagePopuped
        {
            get { return isPagePopuped; }
            set
            {
                if (isPagePopuped != value)
                {
                    isPagePopuped = value;
                    OnPropertyChanged(nameof(IsPagePopuped));
                }
            }
        }

        /// <summary>
        /// True after a filter that selected none of the three audience flags. BuildUI then skips
        /// its reload once and resets it to false, and every search sets it back to false.
        /// </summary>
        bool clearPage;
        public bool ClearPage
        {
            get { return clearPage; }
            set
            {
                if (clearPage != value)
                {
                    clearPage = value;
                    OnPropertyChanged(nameof(ClearPage));
                }
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// The single view model shared by all handlers and used as the binding context. It holds
        /// the filter, search key, page number, record counts and result text.
        /// </summary>
        private readonly ViewModels.Master.JobTabViewViewModel _viewModel = new ViewModels.Master.JobTabViewViewModel();
        #endregion

        #region Constructor

        public JobsTabView()
        {
            InitializeComponent();

            BindingContext = _viewModel;
            IsPagePopuped = false;
            var btnShowMoreTapped = new TapGestureRecognizer();
            // Show more passes showMore true, so GetJobList keeps the cards already in stack_Jobs
            // and adds the new ones after them.
            btnShowMoreTapped.Tapped += async (sender, e) => await GetJobList(true);
            stack_ShowMore.GestureRecognizers.Add(btnShowMoreTapped);

            var filterTapped = new TapGestureRecognizer();
            filterTapped.Tapped += (sender, e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    // With no active filter (FilterCount 0) the search page opens with all three
                    // audience flags true. Otherwise it opens with the current filter's values, so
                    // the user edits the existing filter.
                    Navigation.PushModalAsync(new JobSearchPage
                    {
                        CityId = _viewModel.JobFilter.CityId,
                        IsStudent = _viewModel.FilterCount == 0 ? true : _viewModel.JobFilter.IsStudent,
                        IsNewGraduate = _viewModel.FilterCount == 0 ? true : _viewModel.JobFilter.IsNewGraduate,
                        IsProfessional = _viewModel.FilterCount == 0 ? true : _viewModel.JobFilter.IsProfessional,
                        WorkAreas = _viewModel.JobFilter.WorkAreas
                    });
                }
            };
            stack_Filter.GestureRecognizers.Add(filterTapped);

            // Receives the chosen filter from JobSearchPage. It resets paging and clears the job
            // list but does not fetch; reloading is left to BuildUI via OnAppearingView, unless
            // ClearPage is set here.
            MessagingCenter.Subscribe<Job.JobSearchPage, JobFilter>(this, "JobFilterMessageCenter", async (page, selection) =>
            {
                IsPagePopuped = false;
                var selectedSearchFilter = selection as JobFilter;
                _viewModel.JobFilter = selectedSearchFilter;
                _viewModel.PageNumber = 0;
                PrepareHeader();
                stack_Jobs.Children.Clear();
                // All three audience flags null means no audience was chosen. Both lists, their
                // record counts and the show-more button are cleared, and ClearPage stops the next
                // BuildUI from reloading them.
                if (!selectedSearchFilter.IsNewGraduate.HasValue && !selectedSearchFilter.IsStudent.HasValue && !selectedSearchFilter.IsProfessional.HasValue)
                {
                    ClearPage = true;
                    stack_PrestigeJobs.Children.Clear();
                    _viewModel.TotalRecordCount = 0;
                    _viewModel.TotalPrestigeRecordCount = 0;
                    stack_ShowMore.IsVisible = false;
                }
                else
                {
                    ClearPage = false;
                }
                lbl_SearchResult.Text = _viewModel.SearchResultText;
            });

            // Any of these three pages can publish IsPagePopuped, and each message re-enables the
            // tap handlers that open a modal.
            MessagingCenter.Subscribe<Job.JobDetailPage>(this, "IsPagePopuped", (obj) =>
            {
                IsPagePopuped = false;
            });
            MessagingCenter.Subscribe<Job.PrestigeJobDetailPage>(this, "IsPagePopuped", (obj) =>
            {
                IsPagePopuped = false;
            });
            MessagingCenter.Subscribe<JobSearchPage>(this, "IsPagePopuped", (obj) =>
            {
                IsPagePopuped = false;
            });

            var searchTapped = new TapGestureRecognizer();
            searchTapped.Tapped += async (sender, e) =>
            {
                var searchkey = entry_Search.Text ?? string.Empty;
                // A search runs only for an empty key or one of three or more characters. "ab" is
                // ignored, "abc" searches, and clearing the box to "" searches with an empty key.
                if (searchkey.Length == 0 || searchkey.Length > 2)
                {
                    ClearPage = false;
                    stack_PrestigeJobs.IsVisible = true;
                    _viewModel.PageNumber = 0;
                    _viewModel.SearchKey = searchkey;
                    PrepareHeader();
                    stack_Jobs.Children.Clear();
                    await GetJobList();
                    lbl_SearchResult.Text = _viewModel.SearchResultText;
                }

            };
            img_SearchIcon.GestureRecognizers.Add(searchTapped);

        }

        /// <summary>
        /// Same rule and steps as the search icon tap, run on every text change. A one- or
        /// two-character key leaves the current results on screen.
        /// </summary>
        private async void SearchKey_TextChanged(object sender, EventArgs e)
        {
            var searchkey = ((Entry)sender).Text ?? string.Empty;
            if (searchkey.Length == 0 || searchkey.Length > 2)
            {
                ClearPage = false;
                stack_PrestigeJobs.IsVisible = true;
                _viewModel.PageNumber = 0;
                _viewModel.SearchKey = searchkey;
                PrepareHeader();
                stack_Jobs.Children.Clear();
                await GetJobList();
                lbl_SearchResult.Text = _viewModel.SearchResultText;
            }

        }

        /// <summary>
        /// Refresh entry point for the hosting page. It clears the modal guard and rebuilds both
        /// lists through BuildUI.
        /// </summary>
        public void OnAppearingView()
        {            
            IsPagePopuped = false;
            BuildUI();
        }
        #endregion

        #region Private Methods
        private void BuildUI()
        {
            IsPagePopuped = false;
            if (!ClearPage)
            {
                // The work is queued on the main thread because it clears and adds child views.
                // Jobs load before prestige jobs, and the result label is set only after both have
                // loaded.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    PrepareHeader();
                    _viewModel.PageNumber = 0;
                    stack_Jobs.Children.Clear();
                    await GetJobList();

                    await GetPrestigeJob();
                    lbl_SearchResult.Text = _viewModel.SearchResultText;
                });
            }
            else
            {
              // Uses up the single skip requested by the filter handler, so the following refresh
              // reloads normally.
              ClearPage= false;
            }

        }

        private async Task GetJobList(bool showMore = false)
        {
            // showMore is passed to the view model, which returns the items to show. A null or
            // empty result hides show-more.
            var listJobs = await _viewModel.Run(_viewModel.GetJobsBySearch(showMore));
            // A new search clears again once its page arrives, so overlapping searches (typing,
            // then unfocusing) cannot append to one another.
            if (!showMore)
                stack_Jobs.Children.Clear();
            if (listJobs != null && listJobs.Any())
            {
                // Show-more stays visible only when the returned page has at least five items. A
                // page of 3 hides it; a page of 5 shows it.
                if (listJobs.Count() < 5)
                {
                    stack_ShowMore.IsVisible = false;
                }
                else
                {
                    stack_ShowMore.IsVisible = true;
                }

                foreach (var jobItem in listJobs)
                {
                    GenerateJobItemView(jobItem);
                }

            }
            else
            {
                stack_ShowMore.IsVisible = false;
            }

        }

        private void GenerateJobItemView(JobItemModel jobItem)
        {
            // Sectors and cities are each joined with ", ", so ["A", "B"] is shown as "A, B".
            var jobViewItem = new JobItemViewTemplate(jobItem.Organization, string.Join(", ", jobItem.Sectors), jobItem.WorkType,
                string.Join(", ", jobItem.Cities), jobItem.WorkingModelType);

            stack_Jobs.Children.Add(jobViewItem);

            var itemTapped = new TapGestureRecognizer();
            itemTapped.Tapped += (sender, e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    // Prestige cards are removed before the detail page opens. The next BuildUI
                    // recreates them through GetPrestigeJob.
                    stack_PrestigeJobs.Children.Clear();
                    Navigation.PushModalAsync(new Job.JobDetailPage { JobAdId = jobItem.Id, JobId = jobItem.JobId });

                }

            };
            jobViewItem.GestureRecognizers.Add(itemTapped);
        }
        private async Task GetPrestigeJob()
        {
            // This request passes hideLoader true. The stack is cleared after the await, so the
            // response replaces any existing cards instead of adding to them.
            var listPrestigeJobs = await _viewModel.Run(_viewModel.GetPrestigeJob(), hideLoader: true);
            stack_PrestigeJobs.Children.Clear();
            if (listPrestigeJobs != null && listPrestigeJobs.Any())
            {
                // The prestige area is shown only when at least one item came back; otherwise it
                // is hidden entirely.
                stack_PrestigeJobs.IsVisible = true;
                foreach (var item in listPrestigeJobs)
                {
                    var jobViewItem = GeneratePrestigeJobViewItem(item);
                    var itemTapped = new TapGestureRecognizer();
                    itemTapped.Tapped += async (sender, e) =>
                    {
                        if (!IsPagePopuped)
                        {
                            IsPagePopuped = true;
                            stack_PrestigeJobs.Children.Clear();
                            await Navigation.PushModalAsync(new Job.PrestigeJobDetailPage { JobAdId = item.Id, JobId = item.JobId });
                        }
                    };
                    jobViewItem.GestureRecognizers.Add(itemTapped);
                    stack_PrestigeJobs.Children.Add(jobViewItem);
                }
            }
            else
            {
                stack_PrestigeJobs.IsVisible = false;
            }
        }

        /// <summary>
        /// The filter badge appears only when FilterCount is non-zero; for example, 2 active
        /// filters show "2". This method also clears the modal guard.
        /// </summary>
        private void PrepareHeader()
        {
            IsPagePopuped = false;
            lbl_PageTitle.Text = ApplicantApp.Resources.AppResources.Jobs;
            if (_viewModel.FilterCount == 0)
            {
                grid_FilterCount.IsVisible = false;
            }
            else
            {
                grid_FilterCount.IsVisible = true;
                lbl_FilterCount.Text = _viewModel.FilterCount.ToString();
            }
        }

        /// <summary>
        /// Builds one prestige card: a media element on top, then a padded block with title,
        /// description and deadline. With no video and no picture a bundled template image is used,
        /// a picture is decoded from base64, a video URI containing "youtube" goes to a WebView,
        /// and any other video goes to a VideoPlayer.
        /// </summary>
        private View GeneratePrestigeJobViewItem(PrestigeJobItemModel job)
        {
            var mainStack = new StackLayout()
            {
                Padding = new Thickness(20, 30),
                Margin = 0,
                Spacing = 0,
            };
            var stack = new StackLayout()
            {
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 20),
                Padding = 0,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            if (string.IsNullOrEmpty(job.PrimeJobVideoUri))
            {
                ImageSource imgSource = null;
                if (string.IsNullOrEmpty(job.PrimeJobMobilePictureUri))
                {
                    // Two specific job ids get their own bundled template image. Every other job
                    // with no picture uses the third template.
                    if (job.Id.ToString() == "6d5ec226-b25f-ea11-a2f9-005056a0368d")
                    {
                        imgSource = ImageSource.FromFile("prestige_template_new.png");
                    }
                    else if (job.Id.ToString() == "56bc74db-a178-e911-a2ee-005056a027ae")
                    {
                        imgSource = ImageSource.FromFile("prestige_template_stajer.png");
                    }
                    else
                    {
                        imgSource = ImageSource.FromFile("prestige_template_3.png");
                    }

                    // Height keeps a 1140:596 width-to-height ratio against the prestige stack's
                    // current width; for example, width 570 gives height 298.
                    var cachedImage = new FFImageLoading.Forms.CachedImage()
                    {
                        VerticalOptions = LayoutOptions.Start,
                        Source = imgSource,
                        Aspect = Aspect.AspectFill,
                        HeightRequest = stack_PrestigeJobs.Width * 596 / 1140,
                    };
                    stack.Children.Add(cachedImage);
                }
                else
                {
                    // The stream factory decodes PrimeJobMobilePictureUri as base64 image bytes
                    // when the image source is opened.
                    imgSource = ImageSource.FromStream(() => new System.IO.MemoryStream(job.PrimeJobMobilePictureUri.FromBase64String()));

                    var cachedImage = new FFImageLoading.Forms.CachedImage()
                    {
                        VerticalOptions = LayoutOptions.Start,
                        Source = imgSource,
                        Aspect = Aspect.AspectFill,
                        HeightRequest = stack_PrestigeJobs.Width * 596 / 1140,
                    };
                    stack.Children.Add(cachedImage);
                }
            }
            else
            {
                // Player parameters are appended with "&" if the URI already has a query string
                // and with "?" otherwise, so ".../v?id=1" becomes ".../v?id=1&autoplay=1...". The
                // result is written back to the item's PrimeJobVideoUri.
                job.PrimeJobVideoUri += ((job.PrimeJobVideoUri.Contains("?") ? "&" : "?") + "autoplay=1&showinfo=0&color=white&rel=0&modestbranding=1");
                if (job.PrimeJobVideoUri.Contains("youtube"))
                {
                    var webView = new WebView()
                    {
                        Source = job.PrimeJobVideoUri,
                        VerticalOptions = LayoutOptions.Start,
                        HeightRequest = stack_PrestigeJobs.Width * 596 / 1140,

                    };

                    stack.Children.Add(webView);
                }
                else
                {
                    // Video URIs without "youtube" play in a VideoPlayer with AutoPlay on, at the
                    // same computed height.
                    var videoPlayer = new VideoPlayer()
                    {
                        Source = new UriVideoSource
                        {
                            Uri = job.PrimeJobVideoUri
                        },
                        HeightRequest = stack_PrestigeJobs.Width * 596 / 1140,
                        AutoPlay = true,


                    };

                    stack.Children.Add(videoPlayer);
                }
            }
            // mainStack is added after the media so the text block sits below it; its three labels
            // are added next.
            stack.Children.Add(mainStack);

            var lblJobTitle = new Label
            {
                AutomationId = "lbl_PrestigeJobTitle",
                Text = job.Title,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(0, 0, 0, 10),
                FontSize = 16,
                TextColor = Color.FromHex("#cc000000")
            };
            mainStack.Children.Add(lblJobTitle);

            var lblJobDescription = new Label
            {
                Text = job.Description,
                Margin = new Thickness(0, 0, 0, 15),
                FontSize = 14,
                TextColor = Color.FromHex("#99000000")
            };
            mainStack.Children.Add(lblJobDescription);

            var lblApplyDeadlineText = new Label
            {
                Text = job.ApplicationDeadlineText,
                FontSize = 14,
                TextColor = Color.FromHex("#99000000")
            };
            mainStack.Children.Add(lblApplyDeadlineText);
            return stack;
        }
        #endregion
    }
}
