/*
 * Shows a read-only preview of an applicant's CV by loading the profile through the view model and
 * turning its lists into hand-built Xamarin.Forms views. BuildUI fetches the preview on a
 * background task, then switches to the main thread and calls the Fill methods in turn, each
 * reading the shared _viewModel.ApplicantProfile. The Fill methods add rows to stacks, a flex
 * layout and labels named in the XAML, so they only work after InitializeComponent has run. Each
 * Generate method builds the view for one item, and its Fill method adds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ApplicantApp.Services.ApiModels.Profile.Competence;
using ApplicantApp.Services.ApiModels.Profile.Education;
using ApplicantApp.Services.ApiModels.Profile.Experience;
using ApplicantApp.Services.ApiModels.Profile.Preview;
using ApplicantApp.ViewModels.ApplicationProcess;
using ApplicantApp.Constants;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CVInfoPartialView : ContentView
    {
        /// <summary>
        /// One view model serves the whole lifetime of the view, so ApplicantProfile holds whatever
        /// the most recent successful load put there.
        /// </summary>
        private CVInfoPartialViewViewModel _viewModel = new CVInfoPartialViewViewModel();
        public CVInfoPartialView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call rebuilds the rows: the experience, education and language stacks and the
        /// qualification flex are cleared before refilling.
        /// </summary>
        public void OnAppearing()
        {
            BuildUI();
        }

        /// <summary>
        /// The caller returns at once without waiting for the load, and the content fills in later.
        /// </summary>
        private void BuildUI()
        {
            // The profile request runs on a thread-pool task so the awaited network call does not
            // hold up the UI thread.
            Task.Run(async () =>
            {
                var result = await _viewModel.Run(_viewModel.GetApplicantProfilePreview());

                // Changes to Children and to label text must happen on the main thread, so every
                // Fill call is sent there after the load finishes.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // If the load does not succeed, nothing is cleared or filled, and whatever
                    // rows the previous appearance built stay on screen.
                    if (result == true)
                    {
                        FillWorkExperienceList();
                        FillEducationInfoList();
                        FillApplicantLanguageInfoList();
                        FillQualificationsAndCertifications();

                        // Reasons are filled only when the flag is exactly true, and the
                        // handicapped stack, grid and label keep their XAML visibility otherwise.
                        if (_viewModel.ApplicantProfile.Handicapped == true)
                        {
                            FillHandicappedReasons();
                        }
                    }
                });
            });
        }

        #region Tecrube
        private void FillWorkExperienceList()
        {
            // Clearing comes before the empty check so that a profile with no experiences leaves
            // the stack empty instead of showing old rows.
            stack_Experiences.Children.Clear();
            // Returns when the list is null or has no items, because the null-conditional Any()
            // then gives null or false and neither equals true.
            if (!(_viewModel.ApplicantProfile.ApplicantWorkExperiences?.Any() == true)) return;

            foreach (var item in _viewModel.ApplicantProfile.ApplicantWorkExperiences)
            {
                stack_Experiences.Children.Add(GenerateWorkExperinceListViewItem(item));
            }
        }

        /// <summary>
        /// Builds one white block of four stacked labels, with Line1 larger and darker as the
        /// heading and 20 units of bottom padding separating it from the next block.
        /// </summary>
        private View GenerateWorkExperinceListViewItem(ApplicantWorkExperienceItemModel item)
        {
            var stack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0, 0, 0, 20),
                BackgroundColor = Color.White,
                Margin = 0
            };

            var l1 = new Label
            {
                FontSize = 16,
                TextColor = Statics.WelvetoFontDarkGray,
                Text = item.Line1
            };
            stack.Children.Add(l1);

            var l2 = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line2
            };
            stack.Children.Add(l2);

            var l3 = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line3
            };
            stack.Children.Add(l3);

            var l4 = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line4
            };
            stack.Children.Add(l4);

            return stack;
        }
        #endregion

        #region Egitim
        private void FillEducationInfoList()
        {
            // Uses the same clear-then-check pattern as the experience list, so a null or empty
            // list leaves the stack empty.
            stack_Educations.Children.Clear();
            if (!(_viewModel.ApplicantProfile.ApplicantEducationInfos?.Any() == true)) return;

            foreach (var item in _viewModel.ApplicantProfile.ApplicantEducationInfos)
            {
                stack_Educations.Children.Add(GenerateEducationListViewItem(item));
            }
        }

        /// <summary>
        /// Uses the same block layout as the experience item but with only three lines.
        /// </summary>
        private View GenerateEducationListViewItem(ApplicantEducationInfoItemModel item)
        {
            var stack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0, 0, 0, 20),
                BackgroundColor = Color.White,
                Margin = 0
            };

            var l1 = new Label
            {
                FontSize = 16,
                TextColor = Statics.WelvetoFontDarkGray,
                Text = item.Line1
            };
            stack.Children.Add(l1);

            var l2 = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line2
            };
            stack.Children.Add(l2);

            var l3 = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line3
            };
            stack.Children.Add(l3);

            return stack;
        }
        #endregion

        #region ApplicantLanguages
        private void FillApplicantLanguageInfoList()
        {
            // Uses the same clear-then-check pattern as the experience list, so a null or empty
            // list leaves the stack empty.
            stack_ForeignLanguages.Children.Clear();
            if (!(_viewModel.ApplicantProfile.ApplicantLanguages?.Any() == true)) return;

            foreach (var item in _viewModel.ApplicantProfile.ApplicantLanguages)
            {
                stack_ForeignLanguages.Children.Add(GenerateApplicantLanguageListViewItem(item));
            }
        }

        private View GenerateApplicantLanguageListViewItem(ApplicantLanguageItemModel item)
        {
            var stack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0, 0, 0, 20),
                BackgroundColor = Color.White,
                Margin = 0
            };

            var l1 = new Label
            {
                FontSize = 16,
                TextColor = Statics.WelvetoFontDarkGray,
                Text = item.Line1
            };
            stack.Children.Add(l1);

            var l2 = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line2
            };
            stack.Children.Add(l2);

            var l3 = new Label
            {
                FontSize = 14,
                TextColor = Statics.WelvetoFontGray,
                Text = item.Line3
            };
            stack.Children.Add(l3);

            return stack;
        }
        #endregion

        #region Certifications & Qualifications
        private void FillQualificationsAndCertifications()
        {
            // The flex is cleared only inside this branch, and the qualification stack is only
            // ever switched to visible here and never hidden.
            if (_viewModel.ApplicantProfile.Qualifications?.Any() == true)
            {
                stack_Qualifications.IsVisible = true;
                flex_SelectedQualificationsItems.Children.Clear();

                foreach (var item in _viewModel.ApplicantProfile.Qualifications)
                {
                    flex_SelectedQualificationsItems.Children.Add(GenerateApplicantQualificationsViewItem(item));
                }
            }

            if (_viewModel.ApplicantProfile.Certifications?.Any() == true)
            {
                lbl_Certifications.IsVisible = true;
                // Each certification is turned into text and joined with commas, so two entries
                // "A" and "B" give "A, B".
                lbl_Certifications.Text = string.Join(", ", _viewModel.ApplicantProfile.Certifications);
            }
        }

        /// <summary>
        /// Builds one rounded chip: an outer stack gives 10 units of right and bottom margin, a
        /// clipped Frame rounds the corners, and a horizontal grey stack inside holds the name and
        /// the score marks.
        /// </summary>
        private View GenerateApplicantQualificationsViewItem(ProfileQualification item)
        {
            var stack = new StackLayout
            {
                Spacing = 0,
                Padding = 0,
                Margin = new Thickness(0, 0, 10, 10)
            };

            var frame = new Frame
            {
                HasShadow = false,
                Padding = 0,
                Margin = 0,
                CornerRadius = 5,
                IsClippedToBounds = true
            };
            stack.Children.Add(frame);

            var insideStack = new StackLayout
            {
                BackgroundColor = Statics.WelvetoWrapItemBackgroundGray,
                Spacing = 0,
                Padding = new Thickness(20, 10, 10, 10),
                Orientation = StackOrientation.Horizontal,
                Margin = 0
            };
            frame.Content = insideStack;

            var nameLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                TextColor = Statics.WelvetoFontDarkGray,
                Text = item.Name
            };
            insideStack.Children.Add(nameLabel);

            // A null Score adds nothing after the name, so the chip shows only the name.
            if (item.Score != null)
            {
                if (item.Score.Value > 0)
                {
                    // Adds one red star per point of score, so a score of 3 runs i = 1, 2, 3 and
                    // gives three stars, each 16 wide with 10 units of left margin.
                    for (int i = 1; i <= item.Score; i++)
                    {
                        var starImage = new FFImageLoading.Svg.Forms.SvgCachedImage
                        {
                            Margin = new Thickness(10, 0, 0, 0),
                            Source = "ic_star_red.svg",
                            WidthRequest = 16,
                            VerticalOptions = LayoutOptions.Start,
                        };
                        insideStack.Children.Add(starImage);
                    }
                }
                else
                {
                    // A score of zero or less shows this red "Bilmiyorum" badge in place of stars.
                    var starImage = new Label
                    {
                        Margin = new Thickness(10, 0, 0, 0),
                        Padding = new Thickness(10,5),
                        LineBreakMode = LineBreakMode.TailTruncation,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 10,
                        TextColor = Statics.WelvetoWhite,
                        BackgroundColor = Statics.WelvetoRed,
                        Text = "Bilmiyorum"
                    };
                    insideStack.Children.Add(starImage);
                }
            }

            // A one-cell grid with an Auto column wraps the chip so it takes the width of its
            // content instead of stretching across the flex row.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Auto}
                }
            };
            grid.Children.Add(stack, 0, 0);

            return grid;
        }
        #endregion

        #region Handicapped
        private void FillHandicappedReasons()
        {
            // The two containers are made visible even when there are no reasons to list, so the
            // percentage below is still shown.
            stack_HandicappedReasons.IsVisible = true;
            grid_HandicappedReasons.IsVisible = true;

            // Collects the listed reasons first and the other reasons after them, and then joins
            // them into one comma-separated label.
            List<string> hcs = new List<string>();
            if (_viewModel.ApplicantProfile.HandicappedReasonList?.Any() == true)
            {
                hcs.AddRange(_viewModel.ApplicantProfile.HandicappedReasonList);
            }
            // Any() is used on HandicappedOtherReason the same way as on the reason list, so only
            // a non-null value with at least one item is added.
            if (_viewModel.ApplicantProfile.HandicappedOtherReason?.Any() == true)
            {
                hcs.AddRange(_viewModel.ApplicantProfile.HandicappedOtherReason);
            }

            if (hcs != null && hcs.Any())
            {
                // The reasons label is shown only when at least one reason was collected from
                // either source.
                lbl_HandicappedReasons.IsVisible = true;
                lbl_HandicappedReasons.Text = string.Join(", ", hcs);
            }

            // The percentage is written with its default ToString form, and no unit or formatting
            // is added here.
            lbl_HandicappedPercentage.Text = _viewModel.ApplicantProfile.HandicappedPercentage.ToString();
        }
        #endregion
    }
}
