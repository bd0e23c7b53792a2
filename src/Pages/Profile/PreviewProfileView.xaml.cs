/*
 * Shows a read-only preview of the applicant's profile and lets the user jump from it to the
 * matching edit tab. The constructor inserts a profile header and wires tap handlers: section
 * icons broadcast a "ChangeTap" message, and a checkbox row flips IsApplicantInformationApproved.
 * The owner calls OnAppearing, which runs BuildUI once per successful load. BuildUI fetches the
 * preview through _viewModel and hands the result to the Fill methods, which build labels and item
 * stacks in code. When FromApplicationProcess is set, it also fills the evaluation section
 * (contacts, spouse and other details) from _viewModelEvaluation.
 */
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using ApplicantApp.Pages.Profile.Partials;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels.Profile.Competence;
using ApplicantApp.Services.ApiModels.Profile.Education;
using ApplicantApp.Services.ApiModels.Profile.Experience;
using ApplicantApp.Services.ApiModels.Profile.GeneralInfo;
using ApplicantApp.Services.ApiModels.Timeline.Evaluation;
using ApplicantApp.ViewModels.ApplicationProcess;
using ApplicantApp.ViewModels.LoginRegister;
using ApplicantApp.ViewModels.Profile;
using FFImageLoading.Svg.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
    public partial class PreviewProfileView : ContentView
    {
        /// <summary>
        /// Read by other code to learn whether the applicant ticked the approval row. Only the tap
        /// handler in the constructor changes it, and each tap inverts it.
        /// </summary>
        public bool IsApplicantInformationApproved;

        /// <summary>
        /// Serves as the BindingContext. It holds the loaded ApplicantProfile and the IsLoaded and
        /// IsBusy flags that gate BuildUI.
        /// </summary>
        private PreviewProfileViewViewModel _viewModel = new PreviewProfileViewViewModel();
        /// <summary>
        /// A separate view model for the evaluation section. It is only queried when the view is
        /// shown from the application process.
        /// </summary>
        private EvaluationPartialViewViewModel _viewModelEvaluation = new EvaluationPartialViewViewModel();
        public PreviewProfileView()
        {
            InitializeComponent();
            BindingContext = _viewModel;

            // The header is created in code rather than in XAML, so it can be told it sits on the
            // preview tab before OnLoad runs.
            var header = new ProfileHeaderPartialView()
            {
                CurrentProfileTab = CurrentProfileTabs.PreviewProfile
            };
            // Index 1 places the header after the first child of stack_Container. The XAML layout
            // must already have at least one child there, or Insert throws.
            stack_Container.Children.Insert(1, header);
            header.OnLoad();

            #region EditContract
            TapGestureRecognizer TapProfile = new TapGestureRecognizer();
            TapProfile.Tapped += (object sender, EventArgs e) =>
            {
                // Subscribers to "ChangeTap" receive the target tab and do the switching; this
                // view only announces the request.
                MessagingCenter.Send<PreviewProfileView, CurrentProfileTabs>(this, "ChangeTap", CurrentProfileTabs.GeneralInfo);
            };
            img_GeneralInfos.GestureRecognizers.Add(TapProfile);

            TapGestureRecognizer TapExperiences = new TapGestureRecognizer();
            TapExperiences.Tapped += (object sender, EventArgs e) =>
            {
                MessagingCenter.Send<PreviewProfileView, CurrentProfileTabs>(this, "ChangeTap", CurrentProfileTabs.Experience);
            };
            img_Experiences.GestureRecognizers.Add(TapExperiences);

            TapGestureRecognizer TapEducations = new TapGestureRecognizer();
            TapEducations.Tapped += (object sender, EventArgs e) =>
            {
                MessagingCenter.Send<PreviewProfileView, CurrentProfileTabs>(this, "ChangeTap", CurrentProfileTabs.Education);
            };
            img_Educations.GestureRecognizers.Add(TapEducations);

            TapGestureRecognizer TapCompetences = new TapGestureRecognizer();
            TapCompetences.Tapped += (object sender, EventArgs e) =>
            {
                MessagingCenter.Send<PreviewProfileView, CurrentProfileTabs>(this, "ChangeTap", CurrentProfileTabs.Competence);
            };
            img_Competences.GestureRecognizers.Add(TapCompetences);

            TapGestureRecognizer TapApproveInformation = new TapGestureRecognizer();
            TapApproveInformation.Tapped += (s, e) =>
            {
                // The checkbox image is updated from the old value before the flag is flipped. For
                // example, with the flag false a tap shows the red icon and hides the error label,
                // and the flag becomes true. The next tap shows the gray icon and the flag returns
                // to false.
                if (IsApplicantInformationApproved)
                {
                    //applicant information approved = false
                    img_HaveEducationChangeProgram.Source = SvgImageSource.FromFile($"ic_checkbox_gray.svg");
                }
                else
                {
                    //applicant information approved = true
                    img_HaveEducationChangeProgram.Source = SvgImageSource.FromFile($"ic_checkbox_red.svg");
                    // Hiding the error only on the approving tap means the message stays hidden
                    // after un-ticking, until other code shows it again.
                    lbl_ApproveInformationError.IsVisible = false;
                }
                IsApplicantInformationApproved = !IsApplicantInformationApproved;
            };
            stack_ApproveInformation.GestureRecognizers.Add(TapApproveInformation);
            #endregion
        }

        /// <summary>
        /// ContentView has no appearance lifecycle of its own, so this is a plain method that the
        /// hosting page must call. Being async void, callers cannot await it.
        /// </summary>
        public async void OnAppearing()
        {
            if (!_viewModel.IsLoaded)
            {
                await BuildUI();
                // IsLoaded is set right after BuildUI returns, which happens before the posted
                // loading runs; a failed load sets IsLoaded back to false, so a later appearance
                // retries.
                _viewModel.IsLoaded = true;
            }
        }

        /// <summary>
        /// Task.Run only posts the real work to the main thread, because every step touches UI
        /// elements. The awaited task therefore completes once the post is made, not when loading
        /// finishes.
        /// </summary>
        private async Task BuildUI()
        {
            await Task.Run(() =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    // A load already in progress makes this posted run do nothing, so overlapping
                    // appearances do not fetch twice.
                    if (_viewModel.IsBusy)
                    {
                        return;
                    }

                    if (_viewModel.IsBusy)
                    {
                        return;
                    }

                    // The Fill calls below all read _viewModel.ApplicantProfile, so they run only
                    // when GetApplicantProfilePreview reports success.
                    if (await _viewModel.Run<bool>(_viewModel.GetApplicantProfilePreview()))
                    {
                        FillGeneralInfo();
                        FillWorkExperienceList();
                        FillEducationInfoList();
                        FillApplicantLanguageInfoList();
                        FillQualificationsAndCertifications();

                        // Handicap reasons are filled only for profiles flagged Handicapped;
                        // otherwise their section keeps its XAML defaults.
                        if (_viewModel.ApplicantProfile.Handicapped)
                        {
                            FillHandicappedReasons();
                        }

                        // The whole evaluation portion is skipped for the normal profile preview,
                        // and its rows stay in their XAML state.
                        if (FromApplicationProcess)
                        {
                            stack_FromApplicationProcess.IsVisible = true;
                            stack_ApproveInformation.IsVisible = true;

                            #region EvaluationPortion
                            //Fill applicant personel information
                            //Personal information with a call to service
                            await _viewModelEvaluation.Run<bool>(_viewModelEvaluation.GetApplicantPersonalInformation());
                            // These labels are filled whatever the personal-information call
                            // returned, because the Run result is not checked.
                            lbl_UsedName.Text = _viewModelEvaluation.UsedName;
                            lbl_UsedSurname.Text = _viewModelEvaluation.UsedSurname;
                            lbl_UsedAddress.Text = _viewModelEvaluation.Address;

                            //Fill in emergency contact information
                            await _viewModelEvaluation.GetApplicantEmergencyContact();

                            //If there is an emergency contact, open the ViewModel associated with the emergency contact information and fill the emergency contact
                            if (_viewModelEvaluation.EmergencyContactResponseModel != null && !string.IsNullOrEmpty(_viewModelEvaluation.EmergencyContactResponseModel.EmergencyName))
                            {
                                FillEmergencyContact();
                            }

                            //Fill in the company contact information
                            await _viewModelEvaluation.GetApplicantCompanyContacts(ApplicationId);

                            //If there is a company contact person, 
                            //open the ViewModel related to the company contact information and fill the company contact information
                            if (_viewModelEvaluation.CompanyContactList != null && _viewModelEvaluation.CompanyContactList.Any())
                            {
                                FillCompanyContact();
                            }

                            //If the applicant's marital status is married, fill in the information about the spouse.
                            if (_viewModel.ApplicantProfile.MaritalStatus == 50266)
                            {
                                stack_AddSpouse.IsVisible = true;
                                //Open the ViewModel associated with the spouse information
                                await _viewModelEvaluation.GetApplicantSpouse();
                                //If there is any spouse information, fill it, otherwise leave it blank
                                if (_viewModelEvaluation.GetApplicantSpouseResponseModel != null && !string.IsNullOrEmpty(_viewModelEvaluation.GetApplicantSpouseResponseModel.SpouseName) && !string.IsNullOrEmpty(_viewModelEvaluation.GetApplicantSpouseResponseModel.SpouseSurname))
                                {
                                    FillApplicantSpouse();
                                }
                                else
                                {
                                    // Clearing and hiding stack_Spouse leaves the add-spouse area
                                    // visible while the spouse details stay empty. Both name and
                                    // surname must be non-empty for the details to be filled.
                                    stack_Spouse.Children.Clear();
                                    stack_Spouse.IsVisible = false;
                                }
                            }

                            //Fill other personal information
                            await _viewModelEvaluation.GetApplicantOtherPersonalInformation();

                            //Any personal information if any. Fetch the viewmodel related to other filling information and fill in other information
                            //filled in means there is at least one information
                            if (_viewModelEvaluation.ApplicantOtherPersonalInformationResponseModel != null)
                            {
                                // A response object with all five texts empty counts as no
                                // information, so the section is filled only when at least one of
                                // them has content.
                                if (!string.IsNullOrEmpty(_viewModelEvaluation.ApplicantOtherPersonalInformationResponseModel.IsRetiredText) ||
                                    !string.IsNullOrEmpty(_viewModelEvaluation.ApplicantOtherPersonalInformationResponseModel.HasAnyCriticalIlnessText) ||
                                    !string.IsNullOrEmpty(_viewModelEvaluation.ApplicantOtherPersonalInformationResponseModel.BloodGroupText) ||
                                    !string.IsNullOrEmpty(_viewModelEvaluation.ApplicantOtherPersonalInformationResponseModel.ConvictedPreviouslyText) ||
                                    !string.IsNullOrEmpty(_viewModelEvaluation.ApplicantOtherPersonalInformationResponseModel.HasMandotaryDutyText))
                                {
                                    FillOtherPersonalInformation();
                                }
                            }
                            #endregion
                        }
                    }
                    else
                    {
                        // Resetting the flag here is what lets a later OnAppearing try the load
                        // again.
                        _viewModel.IsLoaded = false;
                    }
                });
            });
        }

        #region FillScreen
        private void FillGeneralInfo()
        {
            lbl_FullName.Text = _viewModel.ApplicantProfile.FullName;
            lbl_Email.Text = _viewModel.ApplicantProfile.Email;
            // The dial code and number are joined with a single space. For example, PhoneCode "+1"
            // and MobilePhone "5550100" give "+1 5550100".
            lbl_CellPhone.Text = $"{_viewModel.ApplicantProfile.PhoneCode} {_viewModel.ApplicantProfile.MobilePhone}";
            lbl_Address.Text = _viewModel.ApplicantProfile.AddressText;

            // Deficiency labels are regenerated on every general-info fill. The method clears its
            // FlexLayout first, so repeated loads do not stack labels.
            GenerateDeficiencyTexts();

            // A missing photo falls back to a bundled placeholder icon instead of leaving the
            // image empty.
            if (string.IsNullOrEmpty(_viewModel.ApplicantProfile.ProfilePhoto))
            {
                cimg_ProfileImage.Source = SvgImageSource.FromFile($"ic_person_white.svg");
            }
            else
            {
                cimg_ProfileImage.Source = _viewModel.ApplicantProfile.ProfilePhoto.Base64ImagePrefix();
            }

            if (!string.IsNullOrEmpty(_viewModel.ApplicantProfile.MilitaryStatusText))
            {
                stack_MilitaryStatus.IsVisible = true;
                lbl_MilitaryStatus.Text = _viewModel.ApplicantProfile.MilitaryStatusText;
            }
            else
            {
                stack_MilitaryStatus.IsVisible = false;
            }

            // The CV section is shown only when documents exist. Its container is cleared before
            // one tappable label is added per document.
            if (_viewModel.ApplicantProfile.Documents != null && _viewModel.ApplicantProfile.Documents.Any())
            {
                stack_CVDocument.IsVisible = true;
                stack_Documents.Children.Clear();

                foreach (var document in _viewModel.ApplicantProfile.Documents)
                {
                    Label lbl = new Label()
                    {
                        Text = document.DocumentName,
                        TextColor = Statics.WelvetoRed,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HorizontalTextAlignment = TextAlignment.Start,
                        Margin = new Thickness(0, 10, 0, 10),
                        FontSize = 16
                    };

                    TapGestureRecognizer tapGestureRecognizerForNavigation = new TapGestureRecognizer();
                    tapGestureRecognizerForNavigation.Tapped += (sender, e) =>
                    {
                        // A document.Url that is not an absolute URI is not opened.
                        if (Uri.TryCreate(document.Url, UriKind.Absolute, out Uri documentUri))
                            Device.OpenUri(documentUri);
                    };
                    lbl.GestureRecognizers.Add(tapGestureRecognizerForNavigation);
                    stack_Documents.Children.Add(lbl);
                }
            }
        }

        /// <summary>
        /// Builds one tappable label per missing-information entry in flex_DeficiencyInfo. Each tap
        /// sends the user to the profile tab for that entry's stage.
        /// </summary>
        public void GenerateDeficiencyTexts()
        {
            if (_viewModel.ApplicantProfile.DeficiencyInfoList != null && _viewModel.ApplicantProfile.DeficiencyInfoList.Any())
            {
                stack_RequiredInfos.IsVisible = true;
                flex_DeficiencyInfo.Children.Clear();

                int tempCount = 2;//flex layout"Required Information",Needs to start from two
                foreach (var deficiency in _viewModel.ApplicantProfile.DeficiencyInfoList)
                {
                    // Every label except the last gets a trailing comma, so the row reads as a
                    // list. For example, entries A, B and C produce "A, ", "B, " and "C".
                    string deficiencyText = deficiency == _viewModel.ApplicantProfile.DeficiencyInfoList.Last() ? deficiency.Text : deficiency.Text + ", ";//add comma

                    Label lbl = new Label()
                    {
                        Text = deficiencyText,
                        TextColor = Color.White,
                        FontSize = 16,
                        Margin = new Thickness(0, 0, 5, 0),
                        ClassId = deficiency.Stage.ToString()
                    };
                    TapGestureRecognizer tapGestureRecognizerForNavigation = new TapGestureRecognizer();
                    tapGestureRecognizerForNavigation.Tapped += (sender, e) =>
                    {
                        CurrentProfileTabs profileTab = CurrentProfileTabs.Experience;
                        // Walks exactly ten parent levels up from the label to reach the hosting
                        // ProfileUpdatePage. Moving this view or the label elsewhere in the visual
                        // tree changes which element this lands on.
                        var profile = (sender as Label).ParentView.ParentView.ParentView.ParentView.ParentView.ParentView.ParentView.ParentView.ParentView.ParentView as ProfileUpdatePage;
                        var tempDeficiency = (sender as Label).ClassId;
                        
                        // Stages "1" to "4" map to Experience, Education, Competence and
                        // GeneralInfo. Any other value keeps the Experience default set above.
                        switch (tempDeficiency)
                        {
                            case "1":
                                profileTab = CurrentProfileTabs.Experience;
                                break;
                            case "2":
                                profileTab = CurrentProfileTabs.Education;
                                break;
                            case "3":
                                profileTab = CurrentProfileTabs.Competence;
                                break;
                            case "4":
                                profileTab = CurrentProfileTabs.GeneralInfo;
                                break;
                        }

                        profile.CurrentProfileTab = profileTab;
                        // The page is switched directly here instead of through the "ChangeTap"
                        // message used by the section icons.
                        profile.LoadTab(false);
                    };
                    lbl.GestureRecognizers.Add(tapGestureRecognizerForNavigation);
                    flex_DeficiencyInfo.Children.Add(lbl);
                    tempCount++;
                }
            }
            else
            {
                stack_RequiredInfos.IsVisible = false;
            }
        }

        /// <summary>
        /// An empty list returns early. Otherwise one item stack per experience is appended to
        /// stack_Experiences without clearing it first.
        /// </summary>
        private void FillWorkExperienceList()
        {
            if (!_viewModel.ApplicantProfile.ApplicantWorkExperiences.Any())
            {
                return;
            }

            foreach (var workExperience in _viewModel.ApplicantProfile.ApplicantWorkExperiences)
            {
                stack_Experiences.Children.Add(GenerateWorkExperinceListViewItem(workExperience));
            }
        }

        /// <summary>
        /// Lays out one experience as a bold headline from Line1. Below it come gray lines in the
        /// order Line5, Line6, Line3, Line4, then JobDefinition. All labels are added even when
        /// their text is empty.
        /// </summary>
        private View GenerateWorkExperinceListViewItem(ApplicantWorkExperienceItemModel item)
        {
            StackLayout stack = new StackLayout()
            {
                Padding = new Thickness(0, 0, 0, 20),
                Spacing = 0,
                BackgroundColor = Color.White,
                Margin = 0,
            };

            // The bottom padding of 20 on the item stack separates consecutive experiences, since
            // Spacing is 0 inside each item.
            Label lbl_Line1 = new Label()
            {
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Statics.WelvetoFontDarkGray,
                Text = item.Line1
            };

            stack.Children.Add(lbl_Line1);

            Label lbl_Line5 = new Label()
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line5
            };

            stack.Children.Add(lbl_Line5);

            Label lbl_Line6 = new Label()
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line6
            };

            stack.Children.Add(lbl_Line6);

            Label lbl_Line3 = new Label()
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line3
            };

            stack.Children.Add(lbl_Line3);

            Label lbl_Line4 = new Label()
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line4
            };

            stack.Children.Add(lbl_Line4);

            Label lbl_JobDefinition = new Label()
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.JobDefinition
            };

            stack.Children.Add(lbl_JobDefinition);

            return stack;
        }

        /// <summary>
        /// Appends one stack per education entry to stack_Educations, and does nothing for an empty
        /// list.
        /// </summary>
        private void FillEducationInfoList()
        {
            if (!_viewModel.ApplicantProfile.ApplicantEducationInfos.Any())
            {
                return;
            }

            foreach (var educationInfo in _viewModel.ApplicantProfile.ApplicantEducationInfos)
            {
                stack_Educations.Children.Add(GenerateEducationListViewItem(educationInfo));
            }
        }

        /// <summary>
        /// The bold headline shows Line4, followed by Line2 and Line3. Line5 gets a label only when
        /// it is non-empty, so items can have three or four lines.
        /// </summary>
        private View GenerateEducationListViewItem(ApplicantEducationInfoItemModel item)
        {
            StackLayout stack = new StackLayout()
            {
                Padding = new Thickness(0, 0, 0, 20),
                Spacing = 0,
                BackgroundColor = Color.White,
                Margin = 0,
            };

            Label lbl_Line1 = new Label()
            {
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Statics.WelvetoFontDarkGray,
                Text = item.Line4
            };

            stack.Children.Add(lbl_Line1);

            Label lbl_Line2 = new Label()
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line2
            };

            stack.Children.Add(lbl_Line2);

            Label lbl_Line3 = new Label()
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line3
            };

            stack.Children.Add(lbl_Line3);

            if (!string.IsNullOrEmpty(item.Line5))
            {
                Label lbl_Line4 = new Label()
                {
                    FontSize = 14,
                    TextColor = Statics.WelvetoFontGray,
                    Text = item.Line5
                };

                stack.Children.Add(lbl_Line4);
            }

            return stack;
        }

        /// <summary>
        /// Appends one stack per language entry to stack_ForeignLanguages, skipping the loop when
        /// there are no languages.
        /// </summary>
        private void FillApplicantLanguageInfoList()
        {
            if (!_viewModel.ApplicantProfile.ApplicantLanguages.Any())
            {
                return;
            }

            foreach (var language in _viewModel.ApplicantProfile.ApplicantLanguages)
            {
                stack_ForeignLanguages.Children.Add(GenerateApplicantLanguageListViewItem(language));
            }
        }
        #endregion
    }
}
