/*
 * Loads the applicant's education entries through the view model and shows each one as a card
 * built in code, under a profile header inserted at the top. `OnAppearing` must be called by the
 * host before anything is loaded. Tapping the add area opens `AddOrUpdateEducationPage` modally in
 * create mode, and tapping a card's edit icon opens it for that card's entry. Both taps share the
 * `IsPagePopuped` flag, so only one modal is opened at a time. The flag is cleared when
 * `AddOrUpdateEducationPage` sends the "IsPagePopuped" message.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using ApplicantApp.Constants;
using ApplicantApp.Pages.Profile.Partials;
using ApplicantApp.Services.ApiModels.Profile.Education;
using ApplicantApp.ViewModels.Profile;

namespace ApplicantApp.Pages.Profile
{
    public partial class EducationView : ContentView
    {
        public EducationView()
        {
            InitializeComponent();
            // Field initializers run before the constructor body, so `_viewModel` is already
            // created here.
            BindingContext = _viewModel;

            var tapAddGestureRecognizer = new TapGestureRecognizer();
            tapAddGestureRecognizer.Tapped += (s, e) =>
            { 
                // Taps while a modal is open, or before it appears, are ignored. This keeps a
                // second page from being pushed.
                if (IsPagePopuped == false)
                {
                    IsPagePopuped = true;
                    Navigation.PushModalAsync(new AddOrUpdateEducationPage { IsCreatePage = true });
                }
               
            };
            stack_AddNewEducation.GestureRecognizers.Add(tapAddGestureRecognizer);

            // Without this subscription the flag would stay true after the first modal, and every
            // later add or edit tap would do nothing.
            MessagingCenter.Subscribe<AddOrUpdateEducationPage>(this, "IsPagePopuped", (obj) =>
            {
                IsPagePopuped = false;
            });

            //headerView
           var headerView= new ProfileHeaderPartialView() {CurrentProfileTab = CurrentProfileTabs.Education};
            // Index 0 places the header above whatever `stack_Container` already holds from the
            // XAML.
            stack_Container.Children.Insert(0, headerView);
            headerView.OnLoad();
        }

        /// <summary>
        /// Nothing is fetched until the host calls this.
        /// </summary>
        public async void OnAppearing()
        {
           await BuildUI();
        }

        private async Task BuildUI()
        {
           await Task.Run(() =>
            {
                // The work is posted to the main thread because it changes `Children` and
                // visibility. `BeginInvokeOnMainThread` only queues it, so the awaited task
                // finishes before the load does.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // If a load is already running, this call does nothing rather than starting a
                    // second fetch.
                    if (_viewModel.IsBusy == false)
                    {
                        // The list is rebuilt only when `Run` reports success. On failure the
                        // cards from the previous load stay as they were.
                        if (await _viewModel.Run(_viewModel.GetApplicantEducationInfos()))
                        {
                            // Existing cards are cleared first, so each successful load replaces
                            // the list with the current entries.
                            FillEducationInfoList();
                            // The add frame is only ever made visible here. A later switch to
                            // read-only does not hide it again.
                            if (IsCVReadOnly == false)
                            {
                                frame_AddNewEducation.IsVisible = true;
                            }
                        }
                    }
                });
            });
        }

        private void FillEducationInfoList()
        {
            stack_Educations.Children.Clear();
            // With no entries the stack is simply left empty, with no placeholder.
            if (_viewModel.ApplicantEducations.ApplicantEducationInfos.Any() == false)
            {
                return;
            }
            foreach (var item in _viewModel.ApplicantEducations.ApplicantEducationInfos)
            {
                stack_Educations.Children.Add(GenerateEducationListViewItem(item));
            }
        }

        /// <summary>
        /// Builds one card: a title row with `Line1` and an optional edit icon, followed by `Line2`
        /// and `Line3` in gray.
        /// </summary>
        private Frame GenerateEducationListViewItem(ApplicantEducationInfoItemModel item)
        {
            var frame = new Frame()
            {
                HasShadow = false,
                Padding = 0,
                IsClippedToBounds = true,
                Margin = new Thickness(0,0,0,20),
                CornerRadius = 5
            };
            #region Content

            var contentLayout = new StackLayout()
            {
                BackgroundColor = Color.FromHex("#f5f5f5"),
                Padding = new Thickness(10,15),
                Spacing = 0,
                Margin = 0
            };
            frame.Content = contentLayout;

            #region Row1

            var rowLayout1 = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Padding = 0,
                Margin = 0
            };
            contentLayout.Children.Add(rowLayout1);

            var label1_title = new Label()
            {
                Text = item.Line1,
                TextColor = Color.FromHex("#cc000000"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16
            };
            rowLayout1.Children.Add(label1_title);

            //edit
            if (IsCVReadOnly == false)
            {
                // Whether a card gets the edit icon is decided when the card is built.
                // `IsCVReadOnly` must therefore be set before `OnAppearing` for the cards to match
                // it.
                var label1_edit = new FFImageLoading.Svg.Forms.SvgCachedImage()
                {
                    Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_edit.svg"),
                    WidthRequest = 20,
                    HeightRequest = 20,
                };
                rowLayout1.Children.Add(label1_edit);

                var tapGestureRecognizerSubLabelEdit = new TapGestureRecognizer();
                tapGestureRecognizerSubLabelEdit.Tapped += (sender, e) =>
                {
                    if (IsPagePopuped == false)
                    {
                        IsPagePopuped = true;
                        // The lambda captures this card's `item`, so each edit icon opens its own
                        // entry by `ApplicantEducationId`.
                        Navigation.PushModalAsync(new AddOrUpdateEducationPage { IsCreatePage = false, EducationId = item.ApplicantEducationId });
                    }
                };
                label1_edit.GestureRecognizers.Add(tapGestureRecognizerSubLabelEdit);
            }

            #endregion

            #region Row3
            var label2_subtitle = new Label()
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line2
            };
            contentLayout.Children.Add(label2_subtitle);
            #endregion

            #region Row4
            var label3_sub_subtitle = new Label()
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line3
            };
            contentLayout.Children.Add(label3_sub_subtitle);
            #endregion





            #endregion
            return frame;
        }

        public bool IsCVReadOnly
        {
            get { return _IsCVReadOnly; }
            set
            {
                // `PropertyChanged` is raised only when the value actually changes. Cards that
                // already exist are not rebuilt by this setter.
                if (_IsCVReadOnly != value)
                {
                    _IsCVReadOnly = value;
                    OnPropertyChanged(nameof(IsCVReadOnly));
                }
            }
        }

        private bool _IsCVReadOnly;
        /// <summary>
        /// The add tap, the edit taps and the message handler all read or write this one flag.
        /// </summary>
        public bool IsPagePopuped = false;
        private EducationViewViewModel _viewModel = new EducationViewViewModel();



    }
}
