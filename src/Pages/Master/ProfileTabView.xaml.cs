/*
 * Shows the applicant's profile summary tab: photo, name, completion bar, missing sections, a CV
 * publish toggle, and tiles that open the profile update page at a chosen tab or the settings page
 * as modals. The host calls OnAppearingView, which clears the modal guard and runs BuildUI.
 * BuildUI loads dashboard profile info and CV status through the view model on the main thread,
 * then fills the controls. All navigation taps share IsPagePopuped, so only one modal is pushed
 * until the guard is cleared again. IsCVReadOnly comes from the loaded profile and is passed to
 * every ProfileUpdatePage.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using ApplicantApp.Services;
using ApplicantApp.ViewModels.Master;
using ApplicantApp.Services.ApiModels.Profile;
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using Acr.UserDialogs;
using ApplicantApp.Pages.Profile;

namespace ApplicantApp.Pages.Master
{
    public partial class ProfileTabView : ContentView
    {
        /// <summary>
        /// Guard shared by the tap handlers. It is set before a modal is pushed and cleared by
        /// OnAppearingView and by the publish toggle.
        /// </summary>
        bool isPagePopuped;
        public bool IsPagePopuped { get { return isPagePopuped; } set { if (isPagePopuped == value) return; isPagePopuped = value; OnPropertyChanged(); } }

        bool flag;
        public bool Flag { get { return flag; } set { if (flag == value) return; flag = value; OnPropertyChanged(); } }

        /// <summary>
        /// One view model per view. It holds IsBusy, IsPublished, the loaded profile info and the
        /// bound texts.
        /// </summary>
        ProfileTabViewViewModel _viewModel = new ProfileTabViewViewModel();
        public IUserDialogs PageDialog = UserDialogs.Instance;

        public ProfileTabView()
        {
            InitializeComponent();

            // The binding context is set on Content, so bindings inside the XAML content resolve
            // to _viewModel.
            this.Content.BindingContext = _viewModel;

            IsPagePopuped = false;

            var gestureRecognizer = new TapGestureRecognizer();
            // The flag is set before PushModalAsync, which is not awaited. A second tap during the
            // push animation sees the flag and is ignored, so modals do not stack.
            gestureRecognizer.Tapped += (object sender, EventArgs e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    Navigation.PushModalAsync(new Pages.Profile.ProfileUpdatePage { IsCVReadOnly = IsCVReadOnly });
                }
            };
            lbl_OpenProfileUpdate.GestureRecognizers.Add(gestureRecognizer);

            // The section tiles below use the same guarded pattern. Each opens the update page at
            // its own tab instead of the default one.
            var gestureRecognizerExperience = new TapGestureRecognizer();
            gestureRecognizerExperience.Tapped += (object sender, EventArgs e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    Navigation.PushModalAsync(new Pages.Profile.ProfileUpdatePage { IsCVReadOnly = IsCVReadOnly, CurrentProfileTab = Constants.CurrentProfileTabs.Experience });
                }
            };
            stack_OpenExperience.GestureRecognizers.Add(gestureRecognizerExperience);

            var gestureRecognizerEducation = new TapGestureRecognizer();
            gestureRecognizerEducation.Tapped += (object sender, EventArgs e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    Navigation.PushModalAsync(new Pages.Profile.ProfileUpdatePage { IsCVReadOnly = IsCVReadOnly, CurrentProfileTab = Constants.CurrentProfileTabs.Education });
                }
            };
            stack_OpenEducations.GestureRecognizers.Add(gestureRecognizerEducation);

            var gestureRecognizerCompetences = new TapGestureRecognizer();
            gestureRecognizerCompetences.Tapped += (object sender, EventArgs e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    Navigation.PushModalAsync(new Pages.Profile.ProfileUpdatePage { IsCVReadOnly = IsCVReadOnly, CurrentProfileTab = Constants.CurrentProfileTabs.Competence });
                }
            };
            stack_OpenCompetences.GestureRecognizers.Add(gestureRecognizerCompetences);

            var gestureRecognizerGeneralInfos = new TapGestureRecognizer();
            gestureRecognizerGeneralInfos.Tapped += (object sender, EventArgs e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    Navigation.PushModalAsync(new Pages.Profile.ProfileUpdatePage { IsCVReadOnly = IsCVReadOnly, CurrentProfileTab = Constants.CurrentProfileTabs.GeneralInfo });
                }
            };
            stack_OpenGeneralInfos.GestureRecognizers.Add(gestureRecognizerGeneralInfos);

            var gestureIsPublished = new TapGestureRecognizer();
            // The publish toggle flips IsPublished first and sends the new value. The switch is
            // then drawn from IsPublished: red with the knob at the end when published, gray at
            // the start when not.
            gestureIsPublished.Tapped += async (object sender, EventArgs e) =>
            {
                IsPagePopuped = false;

                // Taps are skipped while another Run is in progress, so two status updates cannot
                // overlap.
                if (!_viewModel.IsBusy)
                {
                    _viewModel.IsPublished = !_viewModel.IsPublished;

                    await _viewModel.Run(_viewModel.UpdateApplicantCVStatus(_viewModel.IsPublished));

                    if (_viewModel.IsPublished)
                    {
                        stack_Publish.BackgroundColor = Constants.Statics.WelvetoRed;
                        frame_Publish.HorizontalOptions = LayoutOptions.End;
                    }
                    else
                    {
                        stack_Publish.BackgroundColor = Constants.Statics.WelvetoGray;
                        frame_Publish.HorizontalOptions = LayoutOptions.Start;
                    }
                }
            };
            stack_Publish.GestureRecognizers.Add(gestureIsPublished);

            // GeneralInfoView sends a new base64 photo here after an upload. The prefixed form is
            // shown and the raw string is stored in App.ApplicantImageBase64. Nothing changes when
            // the prefixed result is empty.
            MessagingCenter.Subscribe<GeneralInfoView, string>(this, "UpdateProfilePictureMessage", (arg1, arg2) =>
            {
                if (!string.IsNullOrEmpty(StringHelper.Base64ImagePrefix(arg2)))
                {
                    cimg_ProfileImage.Source = StringHelper.Base64ImagePrefix(arg2);

                    App.ApplicantImageBase64 = arg2;
                }
            });

            var gestureSettingPage = new TapGestureRecognizer();
            gestureSettingPage.Tapped += (object sender, EventArgs e) =>
            {
                if (!IsPagePopuped)
                {
                    IsPagePopuped = true;
                    // This dereferences ApplicantDashboardProfileInfo, so it depends on BuildUI
                    // having loaded the profile first.
                    Navigation.PushModalAsync(new SettingPage(_viewModel.ApplicantDashboardProfileInfo.LinkedInDefaultPassword) { Title = "Ayarlar" });
                }
            };
            settingPage.GestureRecognizers.Add(gestureSettingPage);
        }

        /// <summary>
        /// Clears the modal guard so the tiles respond again, then reloads all data.
        /// </summary>
        public void OnAppearingView()
        {
            IsPagePopuped = false;

            BuildUI();
        }

        private void BuildUI()
        {
            // The background task only posts the work back to the main thread, because the
            // controls are touched directly. BuildUI returns before loading finishes.
            Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // If a load is already running, the whole refresh is skipped rather than
                    // queued.
                    if (!_viewModel.IsBusy)
                    {
                        PrepareHeader();

                        if (await _viewModel.Run(_viewModel.GetApplicantDashboardProfileInfo()))
                        {
                            // Read-only is true only when profile info exists and
                            // CheckApplicantApprovedInformation is set. Update pages opened later
                            // get this value.
                            IsCVReadOnly = (_viewModel.ApplicantDashboardProfileInfo != null && _viewModel.ApplicantDashboardProfileInfo.CheckApplicantApprovedInformation);

                            FillApplicantInfo();
                        }

                        // A null result means no status was obtained. In that case IsPublished and
                        // the switch keep their previous state.
                        bool? cvStatus = await _viewModel.Run(_viewModel.GetApplicantCVStatus());

                        if (cvStatus.HasValue)
                        {
                            _viewModel.IsPublished = cvStatus.Value;

                            if (_viewModel.IsPublished)
                            {
                                stack_Publish.BackgroundColor = Constants.Statics.WelvetoRed;
                                frame_Publish.HorizontalOptions = LayoutOptions.End;
                            }
                            else
                            {
                                stack_Publish.BackgroundColor = Constants.Statics.WelvetoGray;
                                frame_Publish.HorizontalOptions = LayoutOptions.Start;
                            }
                        }
                    }
                });
            });
        }

        private void PrepareHeader()
        {
            lbl_PageTitle.Text = ApplicantApp.Resources.AppResources.Profile;
        }

        /// <summary>
        /// Expects ApplicantDashboardProfileInfo to be non-null. BuildUI calls this only after the
        /// fetch succeeds.
        /// </summary>
        private void FillApplicantInfo()
        {
            if (!string.IsNullOrEmpty(_viewModel.ApplicantDashboardProfileInfo.ProfilePhoto))
            {
                // The SVG-aware prefix helper is used here, while the message handler uses the
                // plain one. The raw base64 is cached in App for other pages.
                cimg_ProfileImage.Source = StringHelper.Base64ImagePrefixSVG(_viewModel.ApplicantDashboardProfileInfo.ProfilePhoto);

                App.ApplicantImageBase64 = _viewModel.ApplicantDashboardProfileInfo.ProfilePhoto;
            }
            else
            {
                // With no photo, a bundled placeholder icon is shown.
                cimg_ProfileImage.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_person_white.svg");
            }

            if (!string.IsNullOrEmpty(_viewModel.ApplicantDashboardProfileInfo.LastUpdatedText))
            {
                // An empty server value keeps the previous LastUpdateText instead of blanking it.
                _viewModel.LastUpdateText = _viewModel.ApplicantDashboardProfileInfo.LastUpdatedText;
            }

            GenerateDeficiencyTexts();

            if (!string.IsNullOrEmpty(_viewModel.ApplicantDashboardProfileInfo.FullName))
            {
                _viewModel.Fullname = StringHelper.UppercaseWords(_viewModel.ApplicantDashboardProfileInfo.FullName.ToLower());
            }

            // Set progress bar
            if (_viewModel.ApplicantDashboardProfileInfo.CompletedRatio > 100)
            {
                // Both columns are star-sized out of a total of 100, so the red share equals the
                // ratio. A value above 100 fills the bar and a value below 0 empties it.
                colum_Red.Width = new GridLength(100, GridUnitType.Star);
                colum_Gray.Width = new GridLength(0, GridUnitType.Star);
            }
            else if (_viewModel.ApplicantDashboardProfileInfo.CompletedRatio < 0)
            {
                colum_Red.Width = new GridLength(0, GridUnitType.Star);
                colum_Gray.Width = new GridLength(100, GridUnitType.Star);
            }
            else
            {
                // Example: a ratio of 35 gives red 35* and gray 65*, so the red part takes 35% of
                // the width.
                colum_Red.Width = new GridLength(_viewModel.ApplicantDashboardProfileInfo.CompletedRatio, GridUnitType.Star);
                colum_Gray.Width = new GridLength(100 - _viewModel.ApplicantDashboardProfileInfo.CompletedRatio, GridUnitType.Star);
            }

            // This uses IsPublished as it stands before the status fetch. BuildUI redraws the
            // switch once the status is read.
            if (_viewModel.IsPublished)
            {
                stack_Publish.BackgroundColor = Constants.Statics.WelvetoRed;
                frame_Publish.HorizontalOptions = LayoutOptions.End;
            }
            else
            {
                stack_Publish.BackgroundColor = Constants.Statics.WelvetoGray;
                frame_Publish.HorizontalOptions = LayoutOptions.Start;
            }
        }

        bool isCVReadOnly;
        /// <summary>
        /// The value is read when a tile is tapped, so a page opened before the profile loads gets
        /// false.
        /// </summary>
        public bool IsCVReadOnly { get { return isCVReadOnly; } set { if (isCVReadOnly == value) return; isCVReadOnly = value; OnPropertyChanged(); } }

        /// <summary>
        /// Rebuilds the missing-section labels on each load. The flex layout is cleared first so
        /// repeated appearances do not duplicate labels. With a null or empty list, the whole block
        /// is hidden.
        /// </summary>
        public void GenerateDeficiencyTexts()
        {
            if (_viewModel.ApplicantDashboardProfileInfo.DeficiencyInfoList != null && _viewModel.ApplicantDashboardProfileInfo.DeficiencyInfoList.Any())
            {
                stack_DeficiencyInfo.IsVisible = true;

                flex_DeficiencyInfo.Children.Clear();

                foreach (DeficiencyItemModel item in _viewModel.ApplicantDashboardProfileInfo.DeficiencyInfoList)
                {
                    // Every label except the last gets a trailing comma. For items A, B and C the
                    // texts are "A, ", "B, " and "C".
                    string text = item == _viewModel.ApplicantDashboardProfileInfo.DeficiencyInfoList.Last() ? item.Text : item.Text + ", ";

                    var label = new Label
                    {
                        Text = text,
                        TextColor = Color.White,
                        FontSize = 16,
                        Margin = new Thickness(0, 0, 5, 0),
                        ClassId = item.Stage.ToString()
                    };

                    var gestureRecognizer = new TapGestureRecognizer();
                    gestureRecognizer.Tapped += (object sender, EventArgs e) =>
                    {
                        // The stage string stored in ClassId picks the tab. Stages 1 and 6 open
                        // Experience, 2 Education, 3 Competence and 4 GeneralInfo. Any other stage
                        // keeps the Experience default.
                        Constants.CurrentProfileTabs nextPage = CurrentProfileTabs.Experience;

                        switch ((sender as Label).ClassId)
                        {
                            case "1": nextPage = CurrentProfileTabs.Experience; break;
                            case "2": nextPage = CurrentProfileTabs.Education; break;
                            case "3": nextPage = CurrentProfileTabs.Competence; break;
                            case "4": nextPage = CurrentProfileTabs.GeneralInfo; break;
                            case "6": nextPage = CurrentProfileTabs.Experience; break;
                            default: break;
                        }

                        // The same modal guard as the fixed tiles applies, so a deficiency label
                        // cannot open a second update page.
                        if (!IsPagePopuped)
                        {
                            IsPagePopuped = true;
                            Navigation.PushModalAsync(new Pages.Profile.ProfileUpdatePage { IsCVReadOnly = IsCVReadOnly, CurrentProfileTab = nextPage });
                        }
                    };
                    label.GestureRecognizers.Add(gestureRecognizer);

                    flex_DeficiencyInfo.Children.Add(label);
                }
            }
            else
            {
                stack_DeficiencyInfo.IsVisible = false;
            }
        }

        /// <summary>
        /// Returns a recognizer that opens the update page at tab 1–4. Any other number gives a
        /// recognizer with no handler. These handlers neither check nor set IsPagePopuped.
        /// </summary>
        public TapGestureRecognizer GetRelatedLink(int i)
        {
            var returnGestureRecognizer = new TapGestureRecognizer();

            switch (i)
            {
                case 1:
                    returnGestureRecognizer.Tapped += (s, e) =>
                    {
                        Navigation.PushModalAsync(new Pages.Profile.ProfileUpdatePage() { IsCVReadOnly = IsCVReadOnly, CurrentProfileTab = Constants.CurrentProfileTabs.Experience });
                    };
                    break;
                case 2:
                    returnGestureRecognizer.Tapped += (s, e) =>
                    {
                        Navigation.PushModalAsync(new Pages.Profile.ProfileUpdatePage() { IsCVReadOnly = IsCVReadOnly, CurrentProfileTab = Constants.CurrentProfileTabs.Education });
                    };
                    break;
                case 3:
                    returnGestureRecognizer.Tapped += (s, e) =>
                    {
                        Navigation.PushModalAsync(new Pages.Profile.ProfileUpdatePage() { IsCVReadOnly = IsCVReadOnly, CurrentProfileTab = Constants.CurrentProfileTabs.Competence });
                    };
                    break;
                case 4:
                    returnGestureRecognizer.Tapped += (s, e) =>
                    {
                        Navigation.PushModalAsync(new Pages.Profile.ProfileUpdatePage() { IsCVReadOnly = IsCVReadOnly, CurrentProfileTab = Constants.CurrentProfileTabs.GeneralInfo });
                    };
                    break;
                default: break;
            }

            return returnGestureRecognizer;
        }

        Page mainPage;
        /// <summary>
        /// Change notification fires only when the new page differs under object.Equals.
        /// </summary>
        public Page MainPage { get { return mainPage; } set { if (object.Equals(mainPage, value)) return; mainPage = value; OnPropertyChanged(); } }
    }
}
