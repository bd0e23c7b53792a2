/*
 * Hosts the multi-step profile editor. A strip of tab frames selects which view is built into
 * stack_Content: experience, education, competence, general info or preview. Continue and back
 * controls step through the same tabs. A tap, a "ChangeTap" message or OnAppearing all lead into
 * LoadTab, which rebuilds the content view, recolours the tab strip and refreshes stage status.
 * General-info fields are checked before leaving that tab or opening the preview. A lookup-page
 * message saves the chosen qualifications, then either opens a job survey or applies to the job,
 * and both message subscriptions are removed before the page is left.
 */
using ApplicantApp.Constants;
using ApplicantApp.Pages.Master;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels.Application;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.Services.ApiModels.Profile.Competence;
using ApplicantApp.Services.ApiModels.Profile.Experience;
using ApplicantApp.ViewModels.Profile;
using FFImageLoading.Svg.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
    public partial class ProfileUpdatePage : ContentPage
    {
        #region properties
        /// <summary>
        /// Bound as the page's BindingContext; also runs the survey check and the job application
        /// after qualifications are saved.
        /// </summary>
        ProfileUpdatePageViewModel _viewModel = new ProfileUpdatePageViewModel();
        /// <summary>
        /// Holds the qualification lists and job id sent by UpdateQualifications; only the lookup
        /// message handler uses it here.
        /// </summary>
        CompetenceViewViewModel _viewModelCompetence = new CompetenceViewViewModel();
        private List<SurveySessionModel> SurveySessionList = new List<SurveySessionModel>();
        #endregion

        #region ctor
        public ProfileUpdatePage()
        {
            InitializeComponent();
            BindingContext = _viewModel;
            Title = AppResources.ProfileInfo;

            #region Gesture Recognizer
            // Each tab frame gets its own recognizer that sets the tab, records the frame and
            // reloads; sender is the frame the recognizer is attached to, so the cast to Frame
            // holds.
            TapGestureRecognizer frameExperinceRecogizer = new TapGestureRecognizer();
            frameExperinceRecogizer.Tapped += (sender, e) =>
            {
                CurrentProfileTab = CurrentProfileTabs.Experience;
                CurrentProfileFrame = (Frame)sender;
                LoadTab();
            };


            frame_Experince.GestureRecognizers.Add(frameExperinceRecogizer);

            TapGestureRecognizer frameEducationRecogizer = new TapGestureRecognizer();
            frameEducationRecogizer.Tapped += (sender, e) =>
            {
                CurrentProfileTab = CurrentProfileTabs.Education;
                CurrentProfileFrame = (Frame)sender;
                LoadTab();
            };


            frame_Education.GestureRecognizers.Add(frameEducationRecogizer);

            TapGestureRecognizer frameCompetenceRecogizer = new TapGestureRecognizer();
            frameCompetenceRecogizer.Tapped += (sender, e) =>
            {
                CurrentProfileTab = CurrentProfileTabs.Competence;
                CurrentProfileFrame = (Frame)sender;
                LoadTab();
            };


            frame_Competence.GestureRecognizers.Add(frameCompetenceRecogizer);


            TapGestureRecognizer frameGeneralInfoRecogizer = new TapGestureRecognizer();
            frameGeneralInfoRecogizer.Tapped += (sender, e) =>
            {
                CurrentProfileTab = CurrentProfileTabs.GeneralInfo;
                CurrentProfileFrame = (Frame)sender;
                LoadTab();
            };


            frame_GeneralInfo.GestureRecognizers.Add(frameGeneralInfoRecogizer);


            TapGestureRecognizer framePreviewProfileTapRecogizer = new TapGestureRecognizer();
            framePreviewProfileTapRecogizer.Tapped += (sender, e) =>
            {
                // The preview tab opens only when CheckGeneralTabRequiredFields returns true;
                // otherwise the tap changes nothing here.
                if (CheckGeneralTabRequiredFields())
                {
                    CurrentProfileTab = CurrentProfileTabs.PreviewProfile;
                    CurrentProfileFrame = (Frame)sender;
                    LoadTab();
                }
            };


            frame_PreviewProfile.GestureRecognizers.Add(framePreviewProfileTapRecogizer);

            // PreviewProfileView asks the page to switch tabs through this message; ChangeTap maps
            // the tab to its frame and validates before switching to the preview.
            MessagingCenter.Subscribe<PreviewProfileView, CurrentProfileTabs>(this, "ChangeTap", async (page, value) =>
           {
               ChangeTap(value);

           });

            // The lookup page returns the full selection each time, so both qualification lists
            // are cleared and rebuilt from it rather than merged. A null selection leaves
            // everything unchanged, and so does a page no longer on the modal stack (closed or
            // replaced): the subscription outlives the page.
            MessagingCenter.Subscribe<LookupSearchPage, List<LookupItemModel>>(this, "ApplicationJobQualificationsMessageCenter", async (page, selection) =>
            {
                if (selection != null && Navigation.ModalStack.Contains(this))
                {
                    //LOUKUP ITEM SELECTION -->
                    _viewModelCompetence.AvailableQualificationLookupItems = selection;
                    _viewModelCompetence.ApplicantQualifications.ApplicantOtherQualifications.Clear();
                    _viewModelCompetence.ApplicantQualifications.ApplicantQualifications.Clear();
                    //ADD ALL SELECTION FROM LOOKUP -->
                    foreach (var qualification in _viewModelCompetence.AvailableQualificationLookupItems)
                    {
                        // Text-only items become plain strings in ApplicantOtherQualifications;
                        // the rest become model items carrying the lookup Value as Id plus Text
                        // and Score. For example, a selection of one text-only entry and two coded
                        // entries leaves one string and two models.
                        if (qualification.OnlyText)
                        {
                            _viewModelCompetence.ApplicantQualifications.ApplicantOtherQualifications.Add(qualification.Text);
                        }
                        else
                        {
                            _viewModelCompetence.ApplicantQualifications.ApplicantQualifications.Add(new Services.ApiModels.Profile.Competence.ApplicantQualificationItemModel()
                            {
                                Id = qualification.Value,
                                Name = qualification.Text,
                                Score = qualification.Score
                            });
                        }
                    }

                    // The job id used by the qualification update comes from the lookup page,
                    // while the survey check and application below use this page's JobId.
                    _viewModelCompetence.JobID = page.JobID;

                    // The survey check and application run only after the qualification update
                    // reports success; otherwise the handler stops here.
                    if (await _viewModelCompetence.Run(_viewModelCompetence.UpdateQualifications()))
                    {
                        var surveyResponse = await _viewModel.Run(_viewModel.CheckSurveySession(JobId));
                        if (surveyResponse != null && surveyResponse.HasJobSurvey)
                        {
                            // The response is given the job id before it is handed to the survey
                            // page.
                            surveyResponse.JobId = JobId;
                            //If job has survey, user will be redirect to survey page
                            await Navigation.PushModalAsync(new ApplicationSurveyPage(surveyResponse));
                        }
                        else
                        {
                            //If job doesn't have survey, user will be redirect to next applications process
                            if (await _viewModel.Run(_viewModel.Apply(JobId)))
                            {
                                // Subscriptions are removed before MainPage is replaced, because
                                // they are keyed on this instance and would otherwise keep
                                // delivering messages after the page is gone.
                                UnsubscribeMessages();
                                Application.Current.MainPage = new MasterTabbedPage(MasterTabOptions.Applications);
                            }
                        }
                    }
                }
            });

            TapGestureRecognizer continueRecogizer = new TapGestureRecognizer();
            continueRecogizer.Tapped += (sender, e) =>
            {
                // Only the general-info tab is validated before advancing; every other tab goes
                // straight to NextAction.
                if (CurrentProfileTab == CurrentProfileTabs.GeneralInfo)
                {
                    var check = true;
                    // LoadTab puts a single view into stack_Content, so on this tab the first
                    // child is the GeneralInfoView it built.
                    GeneralInfoView generalInfoView = (GeneralInfoView)stack_Content.Children[0];

                    // Phone, city and district form one else-if chain, so only the first missing
                    // field is flagged per tap. With an empty phone and no city, only the phone
                    // error shows until the phone is filled.
                    if (string.IsNullOrEmpty(generalInfoView._viewModel.MobilePhoneText))
                    {
                        generalInfoView.SetMobilePhoneError();
                        check = false;
                        // ScrollToAsync is awaited inside a main-thread callback because the tap
                        // handler itself is synchronous.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await scroll_Body.ScrollToAsync(generalInfoView, ScrollToPosition.End, true);
                        });
                    }
                    else if (!generalInfoView.CheckApplicantHasCity())
                    {
                        generalInfoView.SetCityError();
                        check = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await scroll_Body.ScrollToAsync(generalInfoView, ScrollToPosition.End, true);
                        });
                    }
                    else if (!generalInfoView.CheckApplicantHasDistrict())
                    {
                        generalInfoView.SetDistrictError();
                        check = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await scroll_Body.ScrollToAsync(generalInfoView, ScrollToPosition.End, true);
                        });
                    }

                    // For jobs flagged IsDisabledJob the handicap checks run whatever the result
                    // above, so one tap can flag a field from each chain; these scroll to the
                    // view's last element instead of the view itself.
                    if (IsDisabledJob)
                    {
                        if (!generalInfoView.CheckApplicantHasHandicapped())
                        {
                            generalInfoView.SetApplicantHandicappepError();
                            check = false;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await scroll_Body.ScrollToAsync(generalInfoView.GetLastElement(), ScrollToPosition.End, true);
                            });
                        }

                        else if (!generalInfoView.CheckApplicantHasHandicappedPercent())
                        {
                            generalInfoView.SetHandicappedPercentError();
                            check = false;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await scroll_Body.ScrollToAsync(generalInfoView.GetLastElement(), ScrollToPosition.End, true);
                            });
                        }

                    }

                    // NextAction runs only if no check above failed.
                    if (check)
                    {
                        NextAction();
                    }
                }
                else
                {
                    NextAction();
                }


            };


            stack_Continue.GestureRecognizers.Add(continueRecogizer);

            TapGestureRecognizer backRecogizer = new TapGestureRecognizer();
            backRecogizer.Tapped += (sender, e) =>
            {
                BackAction();
            };


            stack_Back.GestureRecognizers.Add(backRecogizer);

            TapGestureRecognizer backRecogizerTop = new TapGestureRecognizer();
            backRecogizerTop.Tapped += (sender, e) =>
            {
                // Unsubscribing comes before closing so neither handler fires for a page that is
                // leaving. The pop is not awaited, so the timeline message is sent while it is
                // still in progress.
                UnsubscribeMessages();
                Navigation.PopModalAsync();
                if (FromApplicationProcess)
                {
                    // TimelineFromApproveProfile is sent only when the page was opened from the
                    // application process.
                    MessagingCenter.Send(this, "TimelineFromApproveProfile");
                }
            };


            stack_TopBack.GestureRecognizers.Add(backRecogizerTop);
            #endregion
        }
        #endregion

        #region Methods
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning from a modal pushed over this page, such as
            // the survey page, rebuilds the current tab's view from scratch.
            BuildUI();
        }

        private void BuildUI()
        {
            LoadTab();
        }

        /// <summary>
        /// Removes both subscriptions made in the constructor; call it before this page is
        /// dismissed or replaced.
        /// </summary>
        private void UnsubscribeMessages()
        {
            MessagingCenter.Unsubscribe<PreviewProfileView, CurrentProfileTabs>(this, "ChangeTap");
            MessagingCenter.Unsubscribe<LookupSearchPage, List<LookupItemModel>>(this, "ApplicationJobQualificationsMessageCenter");
        }

        /// <summary>
        /// Handles a tab switch requested by the preview view. The frame is looked up from the tab,
        /// and a tab not listed in the switch leaves it null.
        /// </summary>
        private void ChangeTap(CurrentProfileTabs currentProfileTab)
        {
            CurrentProfileTab = currentProfileTab;
            Frame tappedFrame = null;
            switch (currentProfileTab)
            {
                case CurrentProfileTabs.Experience:
                    tappedFrame = frame_Experince;
                    break;
                case CurrentProfileTabs.Education:
                    tappedFrame = frame_Education;
                    break;
                case CurrentProfileTabs.Competence:
                    tappedFrame = frame_Competence;
                    break;
                case CurrentProfileTabs.GeneralInfo:
                    tappedFrame = frame_GeneralInfo;
                    break;
                case CurrentProfileTabs.PreviewProfile:
                    tappedFrame = frame_PreviewProfile;
                    break;

                default:
                    break;
            }

            var create = true;


            // Switching to the preview re-checks the general-info fields. Unlike the continue
            // button, city and district are checked independently, so both errors can show at
            // once, and the phone is not checked.
            if (CurrentProfileTab == CurrentProfileTabs.PreviewProfile)
            {

                GeneralInfoView generalInfoView = (GeneralInfoView)stack_Content.Children[0];

                if (!generalInfoView.CheckApplicantHasCity())
                {
                    generalInfoView.SetCityError();
                    create = false;
                }
                if (!generalInfoView.CheckApplicantHasDistrict())
                {
                    generalInfoView.SetDistrictError();
                    create = false;
                }

                if (IsDisabledJob)
                {
                    if (!generalInfoView.CheckApplicantHasHandicapped())
                    {
                        generalInfoView.SetApplicantHandicappepError();
                        create = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await scroll_Body.ScrollToAsync(generalInfoView.GetLastElement(), ScrollToPosition.End, true);
                        });
                    }

                    else if (!generalInfoView.CheckApplicantHasHandicappedPercent())
                    {
                        generalInfoView.SetHandicappedPercentError();
                        create = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await scroll_Body.ScrollToAsync(generalInfoView.GetLastElement(), ScrollToPosition.End, true);
                        });
                    }
                }



            }


            // CurrentProfileTab already holds the requested tab even when a check fails. In that
            // case the content and tab strip are left as they were, while the continue-button text
            // is refreshed either way.
            if (create)
            {
                CurrentProfileFrame = tappedFrame;
                LoadTab();

                // LoadTab already queues the same tab-strip scroll and status refresh, so after
                // this both run a second time.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await scroll_TapScroll.ScrollToAsync(tappedFrame, ScrollToPosition.Start, true);
                    await GetAndSetStagesCompletedStatus();
                });
            }

            ChangeCountinueButtonText();
        }

        /// <summary>
        /// Sayfanın Üstündeki Butonlara basıldığında
        /// tab değişimi ve tab içerik değişimi sağlar.
        /// </summary>
        public void LoadTab(bool showGeneralInfoControlError = false)
        {
            // Each call discards the current view and builds a new one, so state held only by the
            // old view is not carried over, and the content stack holds at most one child.
            stack_Content.Children.Clear();

            // The default case leaves CurrentProfileFrame unchanged and the content empty.
            switch (CurrentProfileTab)
            {
                case CurrentProfileTabs.Experience:
                    CurrentProfileFrame = frame_Experince;
                    // Editable tabs receive IsCVReadOnly, and the view's OnAppearing is invoked by
                    // hand right after it is added, since it is a child view rather than a pushed
                    // page.
                    var experienceView = new ExperienceView { IsCVReadOnly = IsCVReadOnly };
                    stack_Content.Children.Add(experienceView);
                    experienceView.OnAppearing();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await scroll_Body.ScrollToAsync(stack_Content, ScrollToPosition.Start, true);
                    });
                    break;
                case CurrentProfileTabs.Education:
                    CurrentProfileFrame = frame_Education;
                    var educationView = new EducationView { IsCVReadOnly = IsCVReadOnly };
                    stack_Content.Children.Add(educationView);
                    educationView.OnAppearing();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await scroll_Body.ScrollToAsync(stack_Content, ScrollToPosition.Start, true);
                    });
                    break;
                case CurrentProfileTabs.Competence:
                    CurrentProfileFrame = frame_Competence;
                    var competenceView = new CompetenceView { IsCVReadOnly = IsCVReadOnly };
                    stack_Content.Children.Add(competenceView);
                    competenceView.OnAppearing();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await scroll_Body.ScrollToAsync(stack_Content, ScrollToPosition.Start, true);
                    });
                    break;
                case CurrentProfileTabs.GeneralInfo:
                    CurrentProfileFrame = frame_GeneralInfo;
                    // General info also gets the error-display flag passed to LoadTab and the same
                    // IsDisabledJob flag that the page's own validation reads.
                    var generalInfoView = new GeneralInfoView { IsCVReadOnly = IsCVReadOnly, ShowControlError = showGeneralInfoControlError, IsDisabledJob = IsDisabledJob };
                    stack_Content.Children.Add(generalInfoView);
                    generalInfoView.OnAppearing();

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await scroll_Body.ScrollToAsync(stack_Content, ScrollToPosition.Start, true);
                    });
                    break;
                case CurrentProfileTabs.PreviewProfile:
                    CurrentProfileFrame = frame_PreviewProfile;
                    // The preview view gets the application context, FromApplicationProcess and
                    // ApplicationId, instead of IsCVReadOnly.
                    var previewProfileView = new PreviewProfileView();
                    previewProfileView.FromApplicationProcess = FromApplicationProcess;
                    previewProfileView.ApplicationId = ApplicationId;
                    stack_Content.Children.Add(previewProfileView);
                    previewProfileView.OnAppearing();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await scroll_Body.ScrollToAsync(stack_Content, ScrollToPosition.Start, true);
                    });
                    break;
                default:
                    break;
            }
            // Recolouring uses CurrentProfileFrame as set in the switch, so the strip matches the
            // tab just loaded.
            ChangeTabColor(CurrentProfileFrame);
            // Scrolls the tab strip to the active frame, then awaits the stage status refresh;
            // both run after this method has returned.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await scroll_TapScroll.ScrollToAsync(CurrentProfileFrame, ScrollToPosition.Start, true);
                await GetAndSetStagesCompletedStatus();
            });

            ChangeCountinueButtonText();
        }

        /// <summary>
        /// Walks the tab frames in layout order, painting every frame up to and including
        /// tappedFrame as reached, with a red background, white text and ic_okey.svg. Each later
        /// frame gets gray text, a gray background and ic_okey_gray.svg. With five tab frames and
        /// the third tapped, frames one to three are red and four and five gray; a null or
        /// unmatched tappedFrame leaves all five red.
        /// </summary>
        private void ChangeTabColor(Frame tappedFrame)
        {
            bool continueChange = true;
            foreach (var item in stack_TabButtons.Children)
            {
                // Children of the strip that are not frames are skipped entirely.
                if (item is Frame)
                {
                    if (continueChange)
                    {
                        ((Grid)((Frame)item as Frame).Content).BackgroundColor = Statics.WelvetoRed;
                        // Each tab frame's content is cast to a Grid, whose labels and SVG images
                        // are restyled; other child types keep their look.
                        foreach (var child in ((Grid)((Frame)item as Frame).Content).Children)
                        {
                            if (child is Label)
                            {
                                ((Label)child as Label).TextColor = Color.White;
                            }
                            if (child is SvgCachedImage)
                            {
                                ((SvgCachedImage)child as SvgCachedImage).Source = SvgImageSource.FromFile("ic_okey.svg");
                            }
                        }
                    }
                    else
                    {
                        ((Grid)((Frame)item as Frame).Content).BackgroundColor = Statics.WelvetoLigthGray;
                        foreach (var child in ((Grid)((Frame)item as Frame).Content).Children)
                        {
                            if (child is Label)
                            {
                                ((Label)child as Label).TextColor = Statics.WelvetoFontGray;
                            }
                            if (child is SvgCachedImage)
                            {
                                ((SvgCachedImage)child as SvgCachedImage).Source = SvgImageSource.FromFile("ic_okey_gray.svg");
                            }
                        }
                    }

                    // The match is tested after painting, so the tapped frame itself still gets
                    // the reached style.
                    if (((Frame)item).Equals(tappedFrame))
                    {
                        continueChange = false;
                    }
                }

            }
        }

        #endregion
    }
}
