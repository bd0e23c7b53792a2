using System.Linq;
using ApplicantApp.Constants;
using ApplicantApp.Pages.Profile.Partials;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace ApplicantApp.Pages.Profile
{
    public partial class ExperienceView : ContentView, IBasePage
    {
        /// <summary>
        /// Stays true from the moment a create or edit modal is pushed until the "IsPagePopuped"
        /// message arrives; until then, add and edit taps are ignored.
        /// </summary>
        public bool IsPagePopuped = false;
        bool isCVReadOnly;
        /// <summary>
        /// Read only while building: when true, cards get no edit icon and BuildUI leaves the add
        /// frame hidden and the checkbox disabled. Cards that were already built are not rebuilt
        /// when this changes.
        /// </summary>
        public bool IsCVReadOnly
        {
            get { return isCVReadOnly; }
            set
            {
                if (isCVReadOnly != value)
                {
                    isCVReadOnly = value;
                    OnPropertyChanged(nameof(IsCVReadOnly));
                }
            }
        }

        /// <summary>
        /// Holds the experience list and the no-experience flag, and also serves as the
        /// BindingContext.
        /// </summary>
        ViewModels.Profile.ExperienceViewViewModel _viewModel = new ViewModels.Profile.ExperienceViewViewModel();

        public ExperienceView()
        {
            InitializeComponent();

            BindingContext = _viewModel;

            TapGestureRecognizer addNewIHaveNoExperienceTapped = new TapGestureRecognizer();
            // Does nothing while any experience exists. The icon is chosen from the flag before it
            // flips: if the flag is false, the red icon is set and the flag becomes true. The new
            // value is then sent, and the header is rebuilt only after that update has been
            // awaited.
            addNewIHaveNoExperienceTapped.Tapped += async (s, e) =>
            {
                //if there is a work experience dont do anything
                if (_viewModel.ApplicantWorkExperiences.ApplicantWorkExperiences.Any())
                    return;

                if (!_viewModel.IHaveNoExperience)
                {
                    img_IHaveNoExperience.Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
                }
                else
                {
                    img_IHaveNoExperience.Source = SvgImageSource.FromFile("ic_checkbox_gray.svg");
                }

                _viewModel.IHaveNoExperience = !_viewModel.IHaveNoExperience;

                await UpdateApplicantNotHavingWorkExperienceStatus(_viewModel.IHaveNoExperience);

                UpdateHeader();
            };
            stack_IHaveNoExperience.GestureRecognizers.Add(addNewIHaveNoExperienceTapped);

            TapGestureRecognizer addNewExperienceTapped = new TapGestureRecognizer();
            addNewExperienceTapped.Tapped += (s, e) =>
            {
                // Adding requires that no modal is open and that the no-experience flag is off, so
                // a checked box blocks new entries.
                if (!IsPagePopuped && !_viewModel.IHaveNoExperience)
                {
                    IsPagePopuped = true;

                    // The guard is set before the push, and the push is not awaited.
                    Navigation.PushModalAsync(new AddOrUpdateExperiencePage() { IsCreatePage = true }, true);
                }
            };
            stack_AddNewExperience.GestureRecognizers.Add(addNewExperienceTapped);

            // Subscribes by sender type and message name, so a close from either the create page
            // or the edit page releases the guard.
            MessagingCenter.Subscribe<AddOrUpdateExperiencePage>(this, "IsPagePopuped",
                (obj) =>
                {
                    IsPagePopuped = false;
                });

            ProfileHeaderPartialView header = new ProfileHeaderPartialView
            {
                CurrentProfileTab = ApplicantApp.Constants.CurrentProfileTabs.Experience
            };
            // Index 0 is where UpdateHeader expects the header when it replaces it.
            stack_Container.Children.Insert(0, header);
            header.OnLoad();
        }

        public async void OnAppearing()
        {
            // BuildUI returns once the work has been queued, so the data may still be loading
            // after this returns.
            await BuildUI();
        }

        async System.Threading.Tasks.Task BuildUI()
        {
            // The background task only queues a delegate with BeginInvokeOnMainThread, which
            // returns at once. The awaited task therefore finishes before the load and the UI
            // updates run.
            await System.Threading.Tasks.Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The whole refresh is skipped if the view model is already busy.
                    if (!_viewModel.IsBusy)
                    {
                        // FillWorkExperienceList clears stack_Experiences before adding the
                        // loaded entries, so each successful load replaces the existing ones.
                        if (await _viewModel.Run(_viewModel.GetApplicantWorkExperiences()))
                            FillWorkExperienceList();

                        //if applicant has no work experiences, he can enter that he have no experiences
                        if (!_viewModel.ApplicantWorkExperiences.ApplicantWorkExperiences.Any())
                            await GetApplicantNotHavingWorkExperienceStatus();

                        //if cv is not read only, the user can edit
                        if (!IsCVReadOnly)
                        {
                            frame_AddNewExperience.IsVisible = true;
                            stack_IHaveNoExperience.IsEnabled = true;
                        }
                    }
                });
            });
        }

        void FillWorkExperienceList()
        {
            // Clearing before the empty check means an empty result removes cards left from an
            // earlier load.
            stack_Experiences.Children.Clear();

            if (!_viewModel.ApplicantWorkExperiences.ApplicantWorkExperiences.Any())
                return;

            foreach (var singleItem in _viewModel.ApplicantWorkExperiences.ApplicantWorkExperiences)
                stack_Experiences.Children.Add(GenerateWorkExperinceListViewItem(singleItem));
        }

        /// <summary>
        /// Builds a rounded frame holding a gray stack. The first row shows Line1 and, when
        /// editable, an edit icon; Line2, Line3 and Line4 follow as smaller gray labels.
        /// </summary>
        Frame GenerateWorkExperinceListViewItem(Services.ApiModels.Profile.Experience.ApplicantWorkExperienceItemModel item)
        {
            Frame frame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                IsClippedToBounds = true,
                Margin = new Thickness(0, 0, 0, 20),
                CornerRadius = 5
            };

            StackLayout stack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 15),
                Margin = 0,
                BackgroundColor = Color.FromHex("#f5f5f5")
            };

            frame.Content = stack;

            StackLayout line1_rootStack = new StackLayout
            {
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                Orientation = StackOrientation.Horizontal
            };
            stack.Children.Add(line1_rootStack);

            Label line1_lbl = new Label
            {
                Text = item.Line1,
                TextColor = Color.FromHex("#cc000000"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16
            };
            line1_rootStack.Children.Add(line1_lbl);

            // A read-only CV gets no edit icon and therefore no way to open the edit page.
            if (!IsCVReadOnly)
            {
                SvgCachedImage editImg = new SvgCachedImage
                {
                    Source = SvgImageSource.FromFile("ic_edit.svg"),
                    WidthRequest = 20,
                    HeightRequest = 20
                };
                line1_rootStack.Children.Add(editImg);

                TapGestureRecognizer editTapped = new TapGestureRecognizer();
                editTapped.Tapped += (sender, e) =>
                {
                    // Uses the same guard as the add handler, but the no-experience flag does not
                    // block editing.
                    if (!IsPagePopuped)
                    {
                        IsPagePopuped = true;

                        // The closure captures this item, so the page opens on item.Id.
                        Navigation.PushModalAsync(new AddOrUpdateExperiencePage
                        {
                            ExperienceId = item.Id,
                            IsCreatePage = false
                        }, true);
                    }
                };
                editImg.GestureRecognizers.Add(editTapped);
            }

            Label line2_lbl = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line2
            };
            stack.Children.Add(line2_lbl);

            Label line3_lbl = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line3
            };
            stack.Children.Add(line3_lbl);

            Label line4_lbl = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line4
            };
            stack.Children.Add(line4_lbl);

            return frame;
        }

        async System.Threading.Tasks.Task GetApplicantNotHavingWorkExperienceStatus()
        {
            // The result is a nullable bool; null leaves both the flag and the icon unchanged.
            var result = await _viewModel.Run(_viewModel.GetApplicantNotHavingWorkExperienceStatus());
            if (result != null)
            {
                _viewModel.IHaveNoExperience = result.Value;

                // The red icon marks "no experience" as true and the gray icon marks it as false,
                // the same mapping the tap handler uses.
                if (result == true)
                    img_IHaveNoExperience.Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
                else
                    img_IHaveNoExperience.Source = SvgImageSource.FromFile("ic_checkbox_gray.svg");
            }
        }

        async System.Threading.Tasks.Task UpdateApplicantNotHavingWorkExperienceStatus(bool status)
        {
            // The result is not used; callers do not learn whether the update succeeded.
            var result = await _viewModel.Run(_viewModel.UpdateApplicantNotHavingWorkExperienceStatus(status));
        }

        public void UpdateHeader()
        {
            // Assumes child 0 is the header inserted by the constructor, so stack_Container must
            // contain at least one child.
            stack_Container.Children.Remove(stack_Container.Children[0]);

            ProfileHeaderPartialView header = new ProfileHeaderPartialView
            {
                CurrentProfileTab = ApplicantApp.Constants.CurrentProfileTabs.Experience
            };
            stack_Container.Children.Insert(0, header);
            // OnLoad runs after insertion, matching the order the constructor uses.
            header.OnLoad();
        }
    }
}
