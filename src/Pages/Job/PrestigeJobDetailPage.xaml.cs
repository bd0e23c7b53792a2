/*
 * Shows the detail screen for a prestige job ad and routes the user into profile completion when
 * they apply. When the page first appears, it asks the view model for the job detail by JobAdId
 * and fills its controls from the response. Depending on what the response holds, the header shows
 * a video, a web-embedded video or an image. PrepareUI also sets IsDisabledJob and IsDeactive, and
 * the apply tap handler later reads IsDisabledJob together with the view model's deficiency info
 * to choose which profile tab to open. JobAdId and JobId come from whoever creates the page and
 * must be set before it first appears, because loading and sharing both read them.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime;
using ApplicantApp.Constants;
using ApplicantApp.Dependency;
using ApplicantApp.Helpers;
using ApplicantApp.Pages.Job.Templates;
using ApplicantApp.Models;
using ApplicantApp.Pages.Profile;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.ViewModels.Job;
using Plugin.Permissions.Abstractions;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using System.ComponentModel;
using Xamarin.Essentials;
using ApplicantApp.Services.ApiModels.Job;

namespace ApplicantApp.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrestigeJobDetailPage : ContentPage
    {
        /// <summary>
        /// Backing field for IsDeactive, filled from the job detail at the end of PrepareUI.
        /// </summary>
        private bool _isDeactive;
        /// <summary>
        /// Like the other properties here, the setter returns early when the value is unchanged and
        /// raises PropertyChanged only on a real change.
        /// </summary>
        public bool IsDeactive
        {
            get { return _isDeactive; }
            set
            {
                if (_isDeactive == value)
                    return;

                _isDeactive = value;
                OnPropertyChanged(nameof(IsDeactive));
            }
        }

        /// <summary>
        /// Set to true on the first OnAppearing and never reset, so the job detail is loaded once
        /// per page instance.
        /// </summary>
        private bool _isFirstLoading;
        public bool IsFirstLoading
        {
            get { return _isFirstLoading; }
            set
            {
                if (_isFirstLoading == value)
                    return;

                _isFirstLoading = value;
                OnPropertyChanged(nameof(IsFirstLoading));
            }
        }

        /// <summary>
        /// The page's binding context; it supplies the busy flag, the Run wrapper, the job and
        /// deficiency calls, and the cached deficiency response.
        /// </summary>
        PrestigeJobDetailPageViewModel _viewModel = new PrestigeJobDetailPageViewModel();

        /// <summary>
        /// Wires the apply, back and share taps; the data itself is loaded later in OnAppearing.
        /// </summary>
        public PrestigeJobDetailPage()
        {
            InitializeComponent();

            BindingContext = _viewModel;

            var stackApplyTapped = new TapGestureRecognizer();
            // The apply handler is ignored while the view model is busy, so repeated taps during a
            // request do not start a second lookup.
            stackApplyTapped.Tapped += async (sender, e) =>
            {
                if (!_viewModel.IsBusy)
                {
                    var currentTab = Constants.CurrentProfileTabs.GeneralInfo;

                    // The profile page opens only when the deficiency lookup reports success;
                    // otherwise the tap does nothing.
                    var getApplicantDeficiencyInfoResponse = await _viewModel.Run(_viewModel.GetApplicantDeficiencyInfo());
                    if (getApplicantDeficiencyInfoResponse)
                    {
                        // IsDisabledJob is set by PrepareUI, so this branch depends on the job
                        // detail having loaded first.
                        if (IsDisabledJob)
                        {
                            if (_viewModel.getApplicantDeficiencyInfoResponseModel != null && _viewModel.getApplicantDeficiencyInfoResponseModel.HasHandicappedReasons)
                            {
                                // Profil Önizleme
                                currentTab = Constants.CurrentProfileTabs.PreviewProfile;
                            } else
                            {
                                // Genel Bilgiler
                                currentTab = Constants.CurrentProfileTabs.GeneralInfo;
                            }
                        }
                        else
                        {
                            // Without a response model or a deficiency list, the code falls
                            // through to the Experience tab.
                            if (_viewModel.getApplicantDeficiencyInfoResponseModel != null && _viewModel.getApplicantDeficiencyInfoResponseModel.DeficiencyList != null)
                            {
                                // Stage 6 is checked before stage 4, so a list holding stages 4
                                // and 6 opens Experience, and a list with only stage 4 opens
                                // GeneralInfo.
                                bool hasAnyOtherInformation = _viewModel.getApplicantDeficiencyInfoResponseModel.DeficiencyList.Any(x => x.Stage == 6);
                                if (hasAnyOtherInformation)
                                {
                                    // İŞ Deneyimi
                                    currentTab = Constants.CurrentProfileTabs.Experience;
                                }
                                else
                                {
                                    bool hasAnyGeneralInformation = _viewModel.getApplicantDeficiencyInfoResponseModel.DeficiencyList.Any(x => x.Stage == 4);
                                    if (hasAnyGeneralInformation)
                                    {
                                        // Genel Bilgiler
                                        currentTab = Constants.CurrentProfileTabs.GeneralInfo;
                                    }
                                    else
                                    {
                                        // Profil Önizleme
                                        currentTab = Constants.CurrentProfileTabs.PreviewProfile;
                                    }
                                }
                            }
                            else
                            {
                                // İŞ Deneyimi
                                currentTab = Constants.CurrentProfileTabs.Experience;
                            }
                        }

                        // Vidoe oynat stopla
                        videoView.Source = null;

                        // The target page gets JobId and IsDisabledJob so it can carry the
                        // application on, and FromJobPage marks where it was opened from.
                        await Navigation.PushModalAsync(new ProfileUpdatePage
                        {
                            CurrentProfileTab = currentTab,
                            FromJobPage = true,
                            JobId = JobId,
                            IsDisabledJob = IsDisabledJob
                        });
                    }
                } // IsBusy If Closed
            };
            stack_Apply.GestureRecognizers.Add(stackApplyTapped);

            var stackTopBackTapped = new TapGestureRecognizer();
            // Sends the "IsPagePopuped" message before closing so subscribers can react; the pop
            // is not awaited.
            stackTopBackTapped.Tapped += (sender, e) =>
            {
                MessagingCenter.Send(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_TopBack.GestureRecognizers.Add(stackTopBackTapped);

            var iconShareTapped = new TapGestureRecognizer();
            iconShareTapped.Tapped += async (sender, e) =>
            {
                // Shares only the link text built by GenerateShareLink, with no extra options.
                await CrossShare.Current.Share(new ShareMessage
                {
                    Text = GenerateShareLink()
                }, null);
            };

            icon_Share.GestureRecognizers.Add(iconShareTapped);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Returning from modal pages opened here, such as the profile update page, raises
            // OnAppearing again. This guard stops the spans and journey items from being added a
            // second time.
            if (!IsFirstLoading)
            {
                IsFirstLoading = true;

                BuildUI();
            }
        }

        void BuildUI()
        {
            // Runs on the main thread because the awaited result goes straight into UI controls.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var jobDetail = await _viewModel.Run(_viewModel.GetPrestigeJobById(JobAdId));
                
                PrepareUI(jobDetail);
            });
        }

        /// <summary>
        /// Fills every section of the page from one detail response, then sets the apply
        /// visibility, the inactive colouring and IsDisabledJob.
        /// </summary>
        void PrepareUI(GetPrestigeJobDetailResponseModel jobDetail)
        {
            // Job Video
            if (string.IsNullOrEmpty(jobDetail.PrimeJobVideoUri))
            {
                // With no video URI, only the image is shown, using a decoded base64 picture if
                // there is one or else a bundled template.
                cimg_PrestigeJobImage.IsVisible = true;
                wv_video.IsVisible = false;

                ImageSource urlImage = null;
                if (string.IsNullOrEmpty(jobDetail.PrimeJobMobilePictureUri))
                {
                    // These two specific ad ids each get their own bundled template, and every
                    // other ad falls back to the third template.
                    if (JobAdId.ToString() == "6d5ec226-b25f-ea11-a2f9-005056a0368d")
                    {
                        urlImage = ImageSource.FromFile("prestige_template_new.png");
                    }
                    else if (JobAdId.ToString() == "56bc74db-a178-e911-a2ee-005056a027ae")
                    {
                        urlImage = ImageSource.FromFile("prestige_template_stajer.png");
                    }
                    else
                    {
                        urlImage = ImageSource.FromFile("prestige_template_3.png");
                    }
                }
                else
                {
                    // The picture arrives as a base64 string and is decoded into a fresh memory
                    // stream each time the image source is read.
                    urlImage = ImageSource.FromStream(() => new System.IO.MemoryStream(jobDetail.PrimeJobMobilePictureUri.FromBase64String()));
                }

                cimg_PrestigeJobImage.Source = urlImage;
                
                // Keeps a 1140:596 proportion, so a width of 380 gives a height of 380 * 596 /
                // 1140 ≈ 198.7.
                cimg_PrestigeJobImage.HeightRequest = cimg_PrestigeJobImage.Width * 596 / 1140;
            }
            else
            {
                cimg_PrestigeJobImage.IsVisible = false;

                // Adds autoplay, loop and mute flags, joining them with "&" when the URI already
                // has a query and with "?" when it does not.
                jobDetail.PrimeJobVideoUri = jobDetail.PrimeJobVideoUri + ((jobDetail.PrimeJobVideoUri.Contains("?")) ? "&" : "?") + "autoplay=1&loop=1&muted=1";

                // URIs containing "youtube" are played in the web view; any other URI goes to the
                // native video view.
                if (jobDetail.PrimeJobVideoUri.Contains("youtube"))
                {
                    wv_video.IsVisible = true;
                    videoView.IsVisible = false;
                    wv_video.Source = jobDetail.PrimeJobVideoUri;
                    wv_video.HeightRequest = cimg_PrestigeJobImage.Width * 596 / 1140;
                }
                else
                {
                    wv_video.IsVisible = false;
                    videoView.IsVisible = true;
                    videoView.Source = new UriVideoSource
                    {
                        Uri = jobDetail.PrimeJobVideoUri
                    };
                    videoView.HeightRequest = cimg_PrestigeJobImage.Width * 596 / 1140;
                }
            }

            // JobPosting Title
            lbl_JobAdTitle.Text = jobDetail.JobADTitle;

            // JobPosting Description
            lbl_JobAdSmallDesciption.Text = jobDetail.JobAdSmallDesciption;

            // JobPosting ApplicationDeadlineText
            lbl_ApplicationDeadline.Text = jobDetail.ApplicationDeadlineText;
            // The deadline label is only ever made visible here, never hidden, so its starting
            // visibility in the page layout holds when the text is empty.
            if (!string.IsNullOrEmpty(jobDetail.ApplicationDeadlineText))
                lbl_ApplicationDeadline.IsVisible = true;

            // JobPosting Manifesto
            lbl_JobAdManifestoName.Text = jobDetail.JobADManifestoName;
            // Building a new FormattedString drops any earlier spans, so the manifesto text always
            // starts from the description.
            lbl_JobAdManifestoDescription.FormattedText = new FormattedString
            {
                Spans = {
                            new Span
                            {
                                Text = jobDetail.JobADManifestoDescription
                            }
                        }
            };


            if (!string.IsNullOrEmpty(jobDetail.ManifesDetails))
            {
                string fullText = jobDetail.ManifesDetails;
                string linkableText = jobDetail.ManifesDetailWordToLink;

                // Two line breaks put a blank line between the manifesto description and the
                // detail lines below it.
                lbl_JobAdManifestoDescription.FormattedText.Spans.Add(new Span()
                {
                    Text = Environment.NewLine
                });

                lbl_JobAdManifestoDescription.FormattedText.Spans.Add(new Span()
                {
                    Text = Environment.NewLine
                });

                // Each line of the details becomes its own run of spans, and a line break span
                // follows each one.
                var spans = fullText.Split('\n');

                foreach (var check in spans)
                {
                    var span = new Span();

                    // A line that contains the link word is split into three spans: the text
                    // before the word, the red tappable word, and the remainder.
                    if (!string.IsNullOrEmpty(linkableText) && check.Contains(linkableText))
                    {
                        span.TextColor = Statics.WelvetoRed;
                        span.Text = linkableText;
                    }
                    else
                    {
                        span.Text = check;
                    }

                    if (!string.IsNullOrEmpty(linkableText) && check.Contains(linkableText))
                    {
                        var tapGestureRecognizer = new TapGestureRecognizer();

                        tapGestureRecognizer.Tapped += (s, e) =>
                        {
                            // A non-empty ManifestoUrl is opened only if it parses as an absolute
                            // URI, and nothing happens if it does not. With no URL, the manifesto
                            // title and modal content open in a separate page.
                            if (!string.IsNullOrEmpty(jobDetail.ManifestoUrl))
                            {
                                if (Uri.TryCreate(jobDetail.ManifestoUrl, UriKind.Absolute, out Uri manifestoUri))
                                    Device.OpenUri(manifestoUri);
                            }
                            else
                            {
                                Navigation.PushModalAsync(new PrestigeJobTheme3DetailPage(jobDetail.ManifesTitle, jobDetail.ManifestoModal));
                            }
                        };

                        span.GestureRecognizers.Add(tapGestureRecognizer);

                        // Takes the first place the link word appears; the containment check above
                        // guarantees the index is not negative.
                        int index = check.IndexOf(linkableText);

                        lbl_JobAdManifestoDescription.FormattedText.Spans.Add(new Span()
                        {
                            Text = check.Substring(0, index)
                        });

                        lbl_JobAdManifestoDescription.FormattedText.Spans.Add(span);

                        // For "Read our manifesto here" with link word "manifesto", the index is
                        // 9, so the spans are "Read our ", "manifesto", and " here", which is
                        // "Read our  here" from index 9 onward.
                        string theLastText = check.Replace(linkableText, "");

                        lbl_JobAdManifestoDescription.FormattedText.Spans.Add(new Span()
                        {
                            Text = theLastText.Substring(index),
                        });
                    }
                    else
                    {
                        lbl_JobAdManifestoDescription.FormattedText.Spans.Add(span);
                    }

                    lbl_JobAdManifestoDescription.FormattedText.Spans.Add(new Span()
                    {
                        Text = Environment.NewLine
                    });
                }
            }
            // The manifesto section is shown whether or not any details were present.
            stack_Manifesto.IsVisible = true;

            // JobPosting Responsible Employee
            template_ResponsibleEmployee.ResponsibeName = jobDetail.JobADResponsible;
            template_ResponsibleEmployee.ResponsiblePosition = jobDetail.JobADResponsiblePosition;
            // Falls back to a bundled anonymous avatar when no photo is sent.
            if (!string.IsNullOrEmpty(jobDetail.JobADResponsibleProfilePhoto))
            {
                // The profile photo arrives as base64 and is decoded into an image stream.
                template_ResponsibleEmployee.ResponsibleEmployeeImage = ImageSource.FromStream(() => new System.IO.MemoryStream(jobDetail.JobADResponsibleProfilePhoto.FromBase64String()));
            }
            else
            {
                template_ResponsibleEmployee.ResponsibleEmployeeImage = ImageSource.FromFile("anonymoususer.png");
            }

            // JobPosting Journey
            template_JobTimeline.Title1 = jobDetail.JourneyTitle1;
            template_JobTimeline.Title2 = jobDetail.JourneyTitle2;
            template_JobTimeline.Title3 = jobDetail.JourneyTitle3;
            template_JobTimeline.Title4 = jobDetail.JourneyTitle4;

            template_JobTimeline.Text1 = jobDetail.JourneyText1;
            template_JobTimeline.Text2 = jobDetail.JourneyText2;
            template_JobTimeline.Text3 = jobDetail.JourneyText3;
            template_JobTimeline.Text4 = jobDetail.JourneyText4;

            // The journey header and stack are shown only when there is at least one related blog.
            if (jobDetail.RelatedBlogs.Any())
            {
                stack_Journey.IsVisible = true;
                lbl_Journey.IsVisible = true;
            }
            foreach (var blog in jobDetail.RelatedBlogs)
            {
                ImageSource imageSource = null;

                // A base64 image takes priority over an image URL, and a blog with neither gets no
                // image.
                if (!string.IsNullOrEmpty(blog.BlogImage))
                {
                    imageSource = ImageSource.FromStream(() => new System.IO.MemoryStream(blog.BlogImage.FromBase64String()));
                }
                else
                {
                    imageSource = !string.IsNullOrEmpty(blog.BlogImageUrl) ? ImageSource.FromUri(new Uri(blog.BlogImageUrl)) : null;
                }



                var relatedJobJourney = new JobJourneyItemViewTemplate()
                {
                    Title = blog.Subject,
                    Description = blog.Description,
                    ImageSource = imageSource,
                    Url = blog.BlogURL,
                    RelatedJobBlogDetail = blog.RelatedJobBlogDetail,
                };

                stack_Journey.Children.Add(relatedJobJourney);

                // Only blogs with a URL get a tap handler, and that handler opens the URL only
                // when it parses as absolute.
                if (!string.IsNullOrEmpty(blog.BlogURL))
                {
                    var tapGestureRecognizer = new TapGestureRecognizer();

                    tapGestureRecognizer.Tapped += (sender, e) =>
                    {
                        if (Uri.TryCreate(blog.BlogURL, UriKind.Absolute, out Uri blogUri))
                            Device.OpenUri(blogUri);
                    };

                    relatedJobJourney.GestureRecognizers.Add(tapGestureRecognizer);
                }
            }

            // The apply button is shown only when the user has not applied and the ad is still
            // active.
            if (!jobDetail.IsApplied && !jobDetail.IsDeactive)
            {
                stack_Apply.IsVisible = true;
            }

            if (jobDetail.IsDeactive)
            {
                // An inactive ad greys out both the header and the title stacks.
                HeaderStack.BackgroundColor = Color.FromHex("#c4c4c4");
                JobTitleStack.BackgroundColor = Color.FromHex("#c4c4c4");
            }

            IsDeactive = jobDetail.IsDeactive;

            // Marks the job as disabled when ApplicationType is 2. The apply handler uses this
            // flag both to choose the profile tab and to pass it on to the profile page.
            IsDisabledJob = jobDetail.ApplicationType == 2 ? true : false;
        }

        /// <summary>
        /// Builds the share link from the web base URL, with JobId as id, JobAdId as jobadid, and
        /// prime set to true.
        /// </summary>
        public string GenerateShareLink()
        {
            return Statics.WEBURL + "/JobSearchDetail/Index?id=" + JobId.ToString() + "&jobadid=" + JobAdId.ToString() + "&prime=" + "true";
        }

        /// <summary>
        /// Backing field for JobAdId, which BuildUI passes to the job detail request.
        /// </summary>
        private Guid _jobAdId;
        public Guid JobAdId
        {
            get { return _jobAdId; }
            set
            {
                if (_jobAdId == value) return;

                _jobAdId = value;

                OnPropertyChanged(nameof(JobAdId));
            }
        }

        /// <summary>
        /// Backing field for JobId, which goes into the share link and the profile update page.
        /// </summary>
        private Guid _jobId;
        public Guid JobId
        {
            get { return _jobId; }
            set
            {
                if (_jobId == value) return;

                _jobId = value;

                OnPropertyChanged(nameof(JobId));
            }
        }

        
        /// <summary>
        /// Backing field for IsDisabledJob, which stays false until PrepareUI runs.
        /// </summary>
        private bool _IsDisabledJob;
        public bool IsDisabledJob  // Is Disabled Job
        {
            get { return _IsDisabledJob; }
            set
            {
                if (_IsDisabledJob == value) return;

                _IsDisabledJob = value;

                OnPropertyChanged(nameof(IsDisabledJob));
            }
        }
    }
}
