/*
 * Runs the profile update page as a step-by-step wizard that moves through experience, education,
 * competence, general info and a final preview tab. NextAction and BackAction move the current tab
 * one step through ChangeTap. At the preview step, NextAction branches on two entry flags: the
 * application-process path approves the applicant's information, the job-page path checks required
 * qualifications and surveys before applying, and otherwise the main page switches to the jobs
 * tab. GetAndSetStagesCompletedStatus sets the step indicators from server stage status, and
 * CheckGeneralTabRequiredFields falls back to one of those indicators when the general info view
 * is not shown. ChangeCountinueButtonText picks the continue label from the same flags and tab.
 */
using ApplicantApp.Constants;
using ApplicantApp.Pages.Master;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels.Application;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.ViewModels.Profile;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
    public partial class ProfileUpdatePage : ContentPage
    {
        /// <summary>
        /// Backing fields for the properties below, in the same order: frg backs CurrentProfileTab,
        /// frh CurrentProfileFrame, and so on through frn for IsCVReadOnly.
        /// </summary>
        private CurrentProfileTabs frg;
        private Frame frh;
        private bool fri;
        private bool frj;
        private bool frk;
        private Guid frl;
        private Guid frm;
        private bool frn;

        /// <summary>
        /// The wizard step that NextAction, BackAction and the button label branch on. The equality
        /// guard means setting the same tab again raises no PropertyChanged.
        /// </summary>
        public CurrentProfileTabs CurrentProfileTab {
            get
            {
                return frg;
            }
            set
            {
                if (frg == value) return;
                frg = value;
                OnPropertyChanged(nameof(CurrentProfileTab));
            }
        }

        public Frame CurrentProfileFrame
        {
            get
            {
                return frh;
            }
            set
            {
                // The static object.Equals accepts a null current frame, so the first assignment
                // onto an empty field still compares and notifies.
                if (Equals(frh, value)) return;
                frh = value;
                OnPropertyChanged(nameof(CurrentProfileFrame));
            }
        }

        /// <summary>
        /// When true, the preview step becomes an approval step, and backing out of the first tab
        /// also sends the timeline message. It is tested before FromJobPage, so if both flags are
        /// set the application-process path wins in NextAction and in the button label.
        /// </summary>
        public bool FromApplicationProcess
        {
            get { return fri; }
            set
            {
                if (fri == value) return;
                fri = value;
                OnPropertyChanged(nameof(FromApplicationProcess));
            }
        }

        /// <summary>
        /// Read here only by CheckGeneralTabRequiredFields, where it adds the handicapped status
        /// and percent checks.
        /// </summary>
        public bool IsDisabledJob
        {
            get { return frj; }
            set
            {
                if (frj == value) return;
                frj = value;
                OnPropertyChanged(nameof(IsDisabledJob));
            }
        }

        public bool FromJobPage
        {
            get { return frk; }
            set
            {
                if (frk == value) return;
                frk = value;
                OnPropertyChanged(nameof(FromJobPage));
            }
        }

        /// <summary>
        /// Sent to ApproveApplicantInformation when the application-process path confirms the
        /// preview.
        /// </summary>
        public Guid ApplicationId
        {
            get { return frl; }
            set
            {
                if (frl == value) return;
                frl = value;
                OnPropertyChanged(nameof(ApplicationId));
            }
        }

        /// <summary>
        /// Used on the job-page path for the completeness control, the qualification lookup page,
        /// the survey page and Apply.
        /// </summary>
        public Guid JobId
        {
            get { return frm; }
            set
            {
                if (frm == value) return;
                frm = value;
                OnPropertyChanged(nameof(JobId));
            }
        }

        public bool IsCVReadOnly
        {
            get { return frn; }
            set
            {
                if (frn == value) return;
                frn = value;
                OnPropertyChanged(nameof(IsCVReadOnly));
            }
        }

        /// <summary>
        /// Each tab before the preview moves forward exactly one step. The preview tab instead
        /// finishes the flow in one of three ways, chosen by the entry flags. As an async void
        /// method, its caller does not wait for the server calls; the IsBusy checks skip the action
        /// while the view model reports busy.
        /// </summary>
        private async void NextAction()
        {
            if (CurrentProfileTab == CurrentProfileTabs.Experience)
            {
                ChangeTap(CurrentProfileTabs.Education);
            }
            else if (CurrentProfileTab == CurrentProfileTabs.Education)
            {
                ChangeTap(CurrentProfileTabs.Competence);
            }
            else if (CurrentProfileTab == CurrentProfileTabs.Competence)
            {
                ChangeTap(CurrentProfileTabs.GeneralInfo);
            }
            else if (CurrentProfileTab == CurrentProfileTabs.GeneralInfo)
            {
                ChangeTap(CurrentProfileTabs.PreviewProfile);
            }
            else if (CurrentProfileTab == CurrentProfileTabs.PreviewProfile)
            {
                if (FromApplicationProcess)
                {
                    // Expects the preview view as the first child of stack_Content; the as-cast
                    // gives null if a different view sits there.
                    var previewProfileView = stack_Content.Children[0] as PreviewProfileView;
                    // Without the approval, the error is shown and the view's last element is
                    // scrolled into sight, and no server call is made.
                    if (previewProfileView.IsApplicantInformationApproved == false)
                    {
                        previewProfileView.ShowApproveInformationError();
                        await scroll_Body.ScrollToAsync(previewProfileView.GetLastElement(), ScrollToPosition.MakeVisible, true);
                        return;
                    }
                    else
                    {
                        if (_viewModel.IsBusy)
                            return;

                        // Only a true result closes the modal and notifies the timeline; on false
                        // the user stays on the preview.
                        var result = await _viewModel.Run(_viewModel.ApproveApplicantInformation(ApplicationId));
                        if (result)
                        {
                            // The modal pop is awaited before the message is sent, so subscribers
                            // get it after this page has closed.
                            await Navigation.PopModalAsync();
                            MessagingCenter.Send(this, "TimelineFromApproveProfile");
                        }
                    }
                }
                else if (FromJobPage)
                {
                    //Job information control 
                    if (_viewModel.IsBusy)
                        return;
                    // The result carries QualificationControls and SurveySessionList. These lead,
                    // in order, to the lookup page for unscored qualifications, then the survey
                    // page, and otherwise a direct Apply.
                    var jobInformationResult = await _viewModel.Run(_viewModel.GetApplicationCompleteControl(JobId));
                    //Job qualificaiton control   
                    if (jobInformationResult.QualificationControls.Any())
                    {
                        // Loads the applicant's qualifications so
                        // AvailableQualificationLookupItems is filled before the required ones are
                        // matched against it.
                        await _viewModelCompetence.Run(_viewModelCompetence.GetApplicantQualifications());

                        var availableQualificaitonsLookUpItems = _viewModelCompetence.AvailableQualificationLookupItems;

                        List<LookupItemModel> resultRequiredQualification = new List<LookupItemModel>();
                        if (_viewModelCompetence.AvailableQualificationLookupItems.Any())
                        {
                            // Each required qualification is matched by Value against the
                            // applicant's items. A match reuses the applicant's item, keeping its
                            // Score, and a miss becomes a new red-checkbox item with no Score. For
                            // example, if the job requires A and B and the applicant has a scored
                            // A, the list holds the applicant's A plus a new B, and B's missing
                            // Score opens the lookup page.
                            foreach (var item in jobInformationResult.QualificationControls)
                            {
                                if (availableQualificaitonsLookUpItems.Any(q => q.Value.Equals(item.QualificationId)))
                                {
                                    resultRequiredQualification.Add(availableQualificaitonsLookUpItems.FirstOrDefault(q => q.Value.Equals(item.QualificationId)));
                                }
                                else
                                {
                                    resultRequiredQualification.Add(new LookupItemModel
                                    {
                                        DisplayText = item.Name,
                                        IconType = "ic_checkbox_red.svg",
                                        Text = item.Name,
                                        Value = item.QualificationId,
                                        HasApplication = true
                                    });
                                }
                            }
                        }
                        else
                        {
                            // With no applicant qualifications at all, every required one becomes
                            // a new unscored item, so this branch always leads to the lookup page.
                            jobInformationResult.QualificationControls.ForEach(item =>
                            {
                                resultRequiredQualification.Add(new LookupItemModel
                                {
                                    DisplayText = item.Name,
                                    IconType = "ic_checkbox_red.svg",
                                    Text = item.Name,
                                    Value = item.QualificationId,
                                    HasApplication = true
                                });
                            });
                        }

		                // An item counts as unmet when its Score has no value; the new items built
		                // above never set one, and a matched applicant item can also lack one.
		                if (resultRequiredQualification.Any(x => x.Score.HasValue.Equals(false)))
		                {
			                // This branch does not call Apply. The page receives the applicant's
			                // list (or an empty list when it is null) and the required list,
			                // together with JobId and a message name.
			                await Navigation.PushModalAsync(new LookupSearchPage()
			                {
				                AvailableLookupItems = _viewModelCompetence.AvailableQualificationLookupItems != null ? _viewModelCompetence.AvailableQualificationLookupItems : new List<LookupItemModel>(),
				                RequrieLookupItems = resultRequiredQualification,
				                LookupTitle = AppResources.AddExpertise,
				                PlaceholderText = "Örnek: Data Analizi",
				                LookupServiceType = LookupServiceTypes.Qualifications,
				                MessageName = "ApplicationJobQualificationsMessageCenter",
				                MultiSelectable = true,
				                OnlyTextSupport = true,
				                ShowFirstLoad = false,
				                MaxLength = 50,
				                IsApplication = true,
				                JobID = JobId
			                });
		                }
		                else if (jobInformationResult.SurveySessionList.Any())
                        {
                            // Reached only when every required qualification has a score and the
                            // job defines survey sessions.
                            await Navigation.PushModalAsync(new ApplicationSurveyPage(new GetSurveySessionQuestionsListsOutModel()
                            {
                                JobId = JobId,
                                SurveySessionList = jobInformationResult.SurveySessionList
                            }), true);
                        }
                        else
                        {
                            // Only a result equal to true replaces the main page with the tabbed
                            // page on its applications tab; any other result leaves the user on
                            // the preview.
                            var applyResult = await _viewModel.Run(_viewModel.Apply(JobId));
                            if (applyResult == true)
                                Application.Current.MainPage = new MasterTabbedPage(MasterTabOptions.Applications);
                        }
                    }
                    else if (jobInformationResult.SurveySessionList.Any())
                    {
                        // The same survey-then-apply sequence as above, for jobs that define no
                        // qualification controls.
                        await Navigation.PushModalAsync(new ApplicationSurveyPage(new GetSurveySessionQuestionsListsOutModel()
                        {
                            JobId = JobId,
                            SurveySessionList = jobInformationResult.SurveySessionList
                        }), true);
                    }
                    else
                    {
                        var applyResult = await _viewModel.Run(_viewModel.Apply(JobId));
                        if (applyResult == true)
                            Application.Current.MainPage = new MasterTabbedPage(MasterTabOptions.Applications);
                    }
                }
                else
                {
                    // When the page was entered from neither flow, finishing the preview replaces
                    // the main page with the tabbed page opened on its jobs tab.
                    Application.Current.MainPage = new MasterTabbedPage(MasterTabOptions.Jobs);
                }
            }
        }

        /// <summary>
        /// Mirrors NextAction one step back. Experience has no earlier tab, so backing from it
        /// closes the modal instead, and in the application flow the timeline message is sent as on
        /// the approval path.
        /// </summary>
        private void BackAction()
        {
            if (CurrentProfileTab == CurrentProfileTabs.Experience)
            {
                Navigation.PopModalAsync();
                if (FromApplicationProcess)
                    MessagingCenter.Send(this, "TimelineFromApproveProfile");
            }
            else if (CurrentProfileTab == CurrentProfileTabs.Education)
            {
                ChangeTap(CurrentProfileTabs.Experience);
            }
            else if (CurrentProfileTab == CurrentProfileTabs.Competence)
            {
                ChangeTap(CurrentProfileTabs.Education);
            }
            else if (CurrentProfileTab == CurrentProfileTabs.GeneralInfo)
            {
                ChangeTap(CurrentProfileTabs.Competence);
            }
            else if (CurrentProfileTab == CurrentProfileTabs.PreviewProfile)
            {
                ChangeTap(CurrentProfileTabs.GeneralInfo);
            }
        }

        /// <summary>
        /// For stages 1 to 4, shows either the check image or the step label, never both. The
        /// preview indicator is marked done only when no returned stage is incomplete. A null or
        /// empty result leaves all indicators as they were.
        /// </summary>
        private async Task GetAndSetStagesCompletedStatus()
        {
            var stagesCompletedStatus = await _viewModel.Run(_viewModel.GetStagesCompletedStatus());
            if (stagesCompletedStatus != null && stagesCompletedStatus.Any())
            {
                // Stage numbers drive the indicators in tab order: 1 the experience controls, 2
                // education, 3 competence and 4 general info.
                if (stagesCompletedStatus.FirstOrDefault(z => z.Stage == 1).IsCompleted)
                {
                    img_ExperienceOK.IsVisible = true;
                    lbl_ExperieneStep.IsVisible = false;
                }
                else
                {
                    img_ExperienceOK.IsVisible = false;
                    lbl_ExperieneStep.IsVisible = true;
                }

                if (stagesCompletedStatus.FirstOrDefault(z => z.Stage == 2).IsCompleted)
                {
                    img_EducationOK.IsVisible = true;
                    lbl_EducationStep.IsVisible = false;
                }
                else
                {
                    img_EducationOK.IsVisible = false;
                    lbl_EducationStep.IsVisible = true;
                }

                if (stagesCompletedStatus.FirstOrDefault(z => z.Stage == 3).IsCompleted)
                {
                    img_CompetenceOK.IsVisible = true;
                    lbl_CompetenceStep.IsVisible = false;
                }
                else
                {
                    img_CompetenceOK.IsVisible = false;
                    lbl_CompetenceStep.IsVisible = true;
                }

                if (stagesCompletedStatus.FirstOrDefault(z => z.Stage == 4).IsCompleted)
                {
                    img_GeneralInfoOK.IsVisible = true;
                    lbl_GeneralInfoStep.IsVisible = false;
                }
                else
                {
                    img_GeneralInfoOK.IsVisible = false;
                    lbl_GeneralInfoStep.IsVisible = true;
                }

                // This checks every returned entry, not only stages 1 to 4. For example, if stages
                // 1 to 4 are complete but the list also holds an incomplete stage 5 entry, the
                // preview label stays visible.
                if (stagesCompletedStatus.Any(z => z.IsCompleted == false))
                {
                    img_PreviewProfileOK.IsVisible = false;
                    lbl_PreviewProfileStep.IsVisible = true;
                }
                else
                {
                    img_PreviewProfileOK.IsVisible = true;
                    lbl_PreviewProfileStep.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Runs every check instead of stopping at the first failure, so all missing fields are
        /// marked at once, and returns false if any check fails. When the general info view is not
        /// the displayed content, the result falls back to the general info check image from the
        /// last status fetch.
        /// </summary>
        public bool CheckGeneralTabRequiredFields()
        {
            bool result = true;
            var generalInfoView = stack_Content.Children[0] as GeneralInfoView;
            if (generalInfoView!=null)
            {
                if (String.IsNullOrEmpty(generalInfoView._viewModel.MobilePhoneText))
                {
                    generalInfoView.SetMobilePhoneError();
                    result = false;
                    // The scroll is posted to the main thread and not awaited, so this method
                    // returns its result at once; each failed check posts its own scroll.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await scroll_Body.ScrollToAsync(generalInfoView, ScrollToPosition.MakeVisible, true);
                    });
                }
                if (!generalInfoView.CheckApplicantHasCity())
                {
                    generalInfoView.SetCityError();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await scroll_Body.ScrollToAsync(generalInfoView, ScrollToPosition.MakeVisible, true);
                    });
                    result = false;
                }
                if (!generalInfoView.CheckApplicantHasDistrict())
                {
                    generalInfoView.SetDistrictError();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await scroll_Body.ScrollToAsync(generalInfoView, ScrollToPosition.MakeVisible, true);
                    });
                    result = false;
                }

                // For disabled-person jobs, the handicapped status is checked first and the
                // percent only when a status exists, so at most one of these two errors is shown.
                // Both scroll to the view's last element rather than to the view itself.
                if (IsDisabledJob)
                {
                    if (!generalInfoView.CheckApplicantHasHandicapped())
                    {
                        generalInfoView.SetApplicantHandicappepError();
                        result = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await scroll_Body.ScrollToAsync(generalInfoView.GetLastElement(), ScrollToPosition.MakeVisible, true);
                        });
                    }
                    else if (!generalInfoView.CheckApplicantHasHandicappedPercent())
                    {
                        generalInfoView.SetHandicappedPercentError();
                        result = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await scroll_Body.ScrollToAsync(generalInfoView.GetLastElement(), ScrollToPosition.MakeVisible, true);
                        });
                    }
                }
            }
            else
            {
                // The indicator set by GetAndSetStagesCompletedStatus stands in for the field
                // checks when the view cannot be inspected.
                if (!img_GeneralInfoOK.IsVisible)
                    result = false;
            }
            return result;
        }

        /// <summary>
        /// Applies the same flag precedence as NextAction: application process first, then job
        /// page, then plain editing. In each mode only the preview tab gets its own text, and every
        /// other tab shares one label. Nothing here reacts to property changes, so the label
        /// changes only when this method is called.
        /// </summary>
        public void ChangeCountinueButtonText()
        {
            if (FromApplicationProcess)
            {
                if (CurrentProfileTab==CurrentProfileTabs.PreviewProfile)
                {
                    lbl_Continue.Text = "Profilini Onayla";
                }
                else
                {
                    lbl_Continue.Text = "Devam Et";
                }
            }
            else if (FromJobPage)
            { 
                if (CurrentProfileTab == CurrentProfileTabs.PreviewProfile)
                {
               		lbl_Continue.Text = "Başvuru Yap";
                }
                else
                { 
               		lbl_Continue.Text = "Devam Et";
                }
            }
            else
            {
                if (CurrentProfileTab == CurrentProfileTabs.PreviewProfile)
                {
                    lbl_Continue.Text = "İş İlanlarını Gör";
                }
                else
                {
                    lbl_Continue.Text = "Devam Et";
                }
            }
        }
    }
}
