/*
 * Builds a popup page that draws a vertical timeline of mission levels and highlights the one
 * equal to Level. Setting PositionLevelTree turns each string into a MissionLevelModel (index as
 * Level, text split at the first ':') and stores the list on the view model. Each OnAppearing
 * rebuilds stack_Timeline from that list on the main thread. Level and PositionLevelTree are only
 * read during that rebuild, so both should be set before the page is shown. Closing the popup by
 * tapping the top area, and any disappearance, sends an "IsPagePopuped" message through
 * MessagingCenter.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ApplicantApp.ViewModels.ApplicationProcess;
using ApplicantApp.Constants;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionLevelPopupPage : PopupPage
    {
        /// <summary>
        /// Backing store for PositionLevelTree. Assigning this public field directly skips the
        /// setter, so no MissionLevelModel list is built and the view model keeps its previous
        /// levels.
        /// </summary>
        public List<string> _positionLevelTree;
        /// <summary>
        /// Created once per page and kept for the page's lifetime, so every appearance reads the
        /// MissionLevels most recently assigned through PositionLevelTree.
        /// </summary>
        readonly MissionLevelPopupPageViewModel _viewModel = new MissionLevelPopupPageViewModel();
        /// <summary>
        /// Loads the XAML, binds it to the view model and makes the stack_TopBack area close the
        /// popup when tapped.
        /// </summary>
        public MissionLevelPopupPage()
        {
            this.InitializeComponent();

            BindingContext = _viewModel;

            // Tapping stack_TopBack first notifies subscribers and then requests the pop.
            // OnDisappearing sends the same message, so other ways of closing the popup also
            // notify.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                MessagingCenter.Send<MissionLevelPopupPage>(this, "IsPagePopuped");
                // The returned task is not awaited, so the handler returns before the popup has
                // finished closing.
                Navigation.PopPopupAsync();
            };
            stack_TopBack.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Rebuilds the timeline on every appearance. A change to Level or PositionLevelTree made
        /// while the page is already visible is not drawn until the next OnAppearing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            BuildUI();
        }

        /// <summary>
        /// The returned task is discarded by OnAppearing. The thread-pool hop only schedules
        /// GenerateTimeLine through BeginInvokeOnMainThread, so the views are built on the main
        /// thread after OnAppearing has returned rather than inside it.
        /// </summary>
        private Task BuildUI()
        {
            return Task.Run(() =>
            {
                // GenerateTimeLine creates and inserts views into the visual tree, which must
                // happen on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    GenerateTimeLine();
                });
            });
        }

        /// <summary>
        /// The message is sent before base.OnDisappearing, so subscribers are notified while the
        /// page is still in its disappearing state.
        /// </summary>
        protected override void OnDisappearing()
        {
            MessagingCenter.Send<MissionLevelPopupPage>(this, "IsPagePopuped");
            base.OnDisappearing();
        }

        /// <summary>
        /// Clearing first means a repeated appearance replaces the rows instead of appending to
        /// them. The first level is added and every later one is inserted at index 0, so the list
        /// shows in reverse. For levels 0, 1, 2 the stack reads 2 (last template), 1 (middle), 0
        /// (first) from top to bottom. With one level, that item matches FirstOrDefault first and
        /// uses the first template. An empty list leaves the timeline empty.
        /// </summary>
        private void GenerateTimeLine()
        {
            stack_Timeline.Children.Clear();
            foreach (var missionLevelModel in _viewModel.MissionLevels)
            {
                // The first and last items are found with ==, so the first template goes to
                // whichever model equals the first element and the last template to whichever
                // equals the last element.
                if (missionLevelModel == _viewModel.MissionLevels.FirstOrDefault())
                {
                    stack_Timeline.Children.Add(FirstItemTemplate(missionLevelModel));
                }
                else if (missionLevelModel == _viewModel.MissionLevels.LastOrDefault())
                {
                    // Inserting at the top is what places higher levels above lower ones. This is
                    // also why each row's top segment connects toward the next level and its
                    // bottom segment toward the previous one.
                    stack_Timeline.Children.Insert(0, LastItemTemplate(missionLevelModel));
                }
                else
                {
                    stack_Timeline.Children.Insert(0, MiddleItemTemplate(missionLevelModel));
                }
            }
        }

        /// <summary>
        /// Builds the row for level 0, which sits at the bottom of the timeline. The line in column
        /// 0 is a top segment, a dot and a bottom segment. If this is the current level, the top
        /// segment is gray. Otherwise it is red, which covers Level above 0 (and any value other
        /// than 0). The dot is always red. The bottom segment is white, so the line ends at this
        /// dot. The text column is filled as described in the Level checks below.
        /// </summary>
        private View FirstItemTemplate(MissionLevelModel missionLevelModel)
        {
            // All three templates share this 80-high, one-row grid. Column 0 is a fixed 40 units
            // for the timeline line, column 1 auto-sizes to the arrow (empty otherwise), and
            // column 2 takes the remaining width for the text.
            var internalGrid = new Grid
            {
                HeightRequest = 80,
                Padding = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = 0,
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        // The fixed width keeps the line and dot aligned vertically across rows,
                        // whatever each row's text is.
                        Width = new GridLength(40, GridUnitType.Absolute)
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    }
                }
            };

            StackLayout stack_TimeLine = new StackLayout
            {
                Padding = 0,
                Margin = 0,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // Segments inside this stack use FillAndExpand, so the top and bottom BoxViews split
            // the row height left over after the 15-unit dot.
            internalGrid.Children.Add(stack_TimeLine, 0, 0);

            // The top segment links this row to level 1 above it. It stays gray while level 0 is
            // current, because nothing above has been reached yet.
            if (missionLevelModel.Level == Level)
            {
                BoxView top = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 5,
                    Color = Color.FromHex("#ccc")
                };
                stack_TimeLine.Children.Add(top);
            }
            else
            {
                BoxView top = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 5,
                    Color = Statics.WelvetoRed
                };
                stack_TimeLine.Children.Add(top);
            }

            // The first level is drawn as reached in every case: the dot uses the red image for
            // both outcomes of the check above.
            FFImageLoading.Svg.Forms.SvgCachedImage img_TimelineDot = new FFImageLoading.Svg.Forms.SvgCachedImage
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 15,
                HeightRequest = 15,
                Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("shape_oval_red.svg")
            };
            stack_TimeLine.Children.Add(img_TimelineDot);

            // White bottom segment: there is no level below 0, so the line has nothing to join
            // here.
            BoxView bottom = new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 5,
                Color = Color.White
            };
            stack_TimeLine.Children.Add(bottom);

            // Current level: a red arrow in column 1 points at a rounded red card holding
            // LevelText and LevelSubText on separate lines. Any other level gets one plain label
            // in column 2 instead.
            if (missionLevelModel.Level == Level)
            {
                // The -5 right margin pulls the arrow into column 2 so its tip overlaps the card
                // edge, leaving no gap between them.
                FFImageLoading.Svg.Forms.SvgCachedImage img_TimelineRedArrow = new FFImageLoading.Svg.Forms.SvgCachedImage
                {
                    Margin = new Thickness(0, 0, -5, 0),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 18,
                    HeightRequest = 30,
                    Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("shape_left_arrow_red.svg")
                };
                internalGrid.Children.Add(img_TimelineRedArrow, 1, 0);

                // With a transparent background, clipping to bounds lets the 10-unit corner radius
                // round the red stack placed inside it.
                Frame frame_Customffset = new Frame
                {
                    CornerRadius = 10,
                    HasShadow = false,
                    Padding = 0,
                    Margin = 0,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.Transparent
                };
                internalGrid.Children.Add(frame_Customffset, 2, 0);

                StackLayout stack_Timeline_Front = new StackLayout
                {
                    Padding = 20,
                    Margin = 0,
                    Spacing = 0,
                    BackgroundColor = Statics.WelvetoRed
                };
                frame_Customffset.Content = stack_Timeline_Front;

                Label lbl_TitleTop = new Label
                {
                    TextColor = Color.White,
                    FontSize = 16,
                    Text = missionLevelModel.LevelText,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                stack_Timeline_Front.Children.Add(lbl_TitleTop);

                Label lbl_TitleBottom = new Label
                {
                    TextColor = Color.White,
                    FontSize = 16,
                    Text = missionLevelModel.LevelSubText,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                stack_Timeline_Front.Children.Add(lbl_TitleBottom);
            }
            else
            {
                // Non-current rows join the two texts with a space. For a source string "Step
                // 2:Review" the label reads "Step 2 Review". LevelSubText is only set from strings
                // containing ':', so strings without one show only their LevelText plus the
                // separator.
                Label lbl_TitleTop = new Label
                {
                    Margin = new Thickness(10, 0),
                    Text = missionLevelModel.LevelText + " " + missionLevelModel.LevelSubText,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                internalGrid.Children.Add(lbl_TitleTop, 2, 0);
            }

            return internalGrid;
        }

        /// <summary>
        /// Builds the row for the last level, which sits at the top of the timeline. The top
        /// segment is white because nothing is above it. If it is the current level, the dot and
        /// the segment running down to the previous level are red. Otherwise both are gray, meaning
        /// the final level has not been reached.
        /// </summary>
        private View LastItemTemplate(MissionLevelModel missionLevelModel)
        {
            var internalGrid = new Grid
            {
                HeightRequest = 80,
                Padding = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = 0,
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(40, GridUnitType.Absolute)
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    }
                }
            };

            StackLayout stack_TimeLine = new StackLayout
            {
                Padding = 0,
                Margin = 0,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            internalGrid.Children.Add(stack_TimeLine, 0, 0);

            // White top segment ends the line at the uppermost dot, matching the white bottom
            // segment of the first row.
            BoxView top = new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 5,
                Color = Color.White,
            };
            stack_TimeLine.Children.Add(top);

            // Only equality turns this row red. A Level greater than the last index still draws
            // the last row gray.
            if (missionLevelModel.Level == Level)
            {
                FFImageLoading.Svg.Forms.SvgCachedImage img_TimelineDot = new FFImageLoading.Svg.Forms.SvgCachedImage
                {
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 15,
                    HeightRequest = 15,
                    Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("shape_oval_red.svg")
                };
                stack_TimeLine.Children.Add(img_TimelineDot);

                BoxView bottom = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 5,
                    Color = Statics.WelvetoRed
                };
                stack_TimeLine.Children.Add(bottom);
            }
            else
            {
                // Gray dot and gray downward segment: the previous level is drawn as linked to
                // this unreached one by a gray line.
                FFImageLoading.Svg.Forms.SvgCachedImage img_TimelineDot = new FFImageLoading.Svg.Forms.SvgCachedImage
                {
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 15,
                    HeightRequest = 15,
                    Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("shape_oval_gray.svg")
                };
                stack_TimeLine.Children.Add(img_TimelineDot);

                BoxView bottom = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 5,
                    Color = Color.FromHex("#ccc")
                };
                stack_TimeLine.Children.Add(bottom);
            }

            // Same text layout as the other templates: an arrow and red card for the current
            // level, otherwise one combined label.
            if (missionLevelModel.Level == Level)
            {
                FFImageLoading.Svg.Forms.SvgCachedImage img_TimelineRedArrow = new FFImageLoading.Svg.Forms.SvgCachedImage
                {
                    Margin = new Thickness(0, 0, -5, 0),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 18,
                    HeightRequest = 30,
                    Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("shape_left_arrow_red.svg")
                };
                internalGrid.Children.Add(img_TimelineRedArrow, 1, 0);

                Frame frame_Customffset = new Frame
                {
                    CornerRadius = 10,
                    HasShadow = false,
                    Padding = 0,
                    Margin = 0,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.Transparent
                };
                internalGrid.Children.Add(frame_Customffset, 2, 0);

                StackLayout stack_Timeline_Front = new StackLayout
                {
                    Padding = 20,
                    Margin = 0,
                    Spacing = 0,
                    BackgroundColor = Statics.WelvetoRed
                };
                frame_Customffset.Content = stack_Timeline_Front;

                Label lbl_TitleTop = new Label
                {
                    TextColor = Color.White,
                    FontSize = 16,
                    Text = missionLevelModel.LevelText,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                stack_Timeline_Front.Children.Add(lbl_TitleTop);

                Label lbl_TitleBottom = new Label
                {
                    TextColor = Color.White,
                    FontSize = 16,
                    Text = missionLevelModel.LevelSubText,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                stack_Timeline_Front.Children.Add(lbl_TitleBottom);
            }
            else
            {
                Label lbl_TitleTop = new Label
                {
                    Margin = new Thickness(10, 0),
                    Text = missionLevelModel.LevelText + " " + missionLevelModel.LevelSubText,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                internalGrid.Children.Add(lbl_TitleTop, 2, 0);
            }

            return internalGrid;
        }

        /// <summary>
        /// Builds rows for every level between the first and last. Below the current Level, the dot
        /// and both segments are red (passed). Above it, all are gray (not reached). At the current
        /// level, the segment up to the next level is gray while the dot and the segment down to
        /// the previous level are red. Example with Level 2 of levels 0 to 4: row 1 is all red, row
        /// 3 is all gray, row 2 is gray-red-red.
        /// </summary>
        private View MiddleItemTemplate(MissionLevelModel missionLevelModel)
        {
            var internalGrid = new Grid
            {
                HeightRequest = 80,
                Padding = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = 0,
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(40, GridUnitType.Absolute)
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    }
                }
            };

            StackLayout stack_TimeLine = new StackLayout
            {
                Padding = 0,
                Margin = 0,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            internalGrid.Children.Add(stack_TimeLine, 0, 0);

            // Both segments are red, so the line stays continuous through passed levels and into
            // the red lower half of the current row.
            if (missionLevelModel.Level < Level)
            {
                BoxView top = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 5,
                    Color = Statics.WelvetoRed
                };
                stack_TimeLine.Children.Add(top);

                FFImageLoading.Svg.Forms.SvgCachedImage img_TimelineDot = new FFImageLoading.Svg.Forms.SvgCachedImage
                {
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 15,
                    HeightRequest = 15,
                    Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("shape_oval_red.svg")
                };
                stack_TimeLine.Children.Add(img_TimelineDot);

                BoxView bottom = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 5,
                    Color = Statics.WelvetoRed
                };
                stack_TimeLine.Children.Add(bottom);
            }
            else if (missionLevelModel.Level > Level)
            {
                BoxView top = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 5,
                    Color = Color.FromHex("#ccc")
                };
                stack_TimeLine.Children.Add(top);

                FFImageLoading.Svg.Forms.SvgCachedImage img_TimelineDot = new FFImageLoading.Svg.Forms.SvgCachedImage
                {
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 15,
                    HeightRequest = 15,
                    Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("shape_oval_gray.svg")
                };
                stack_TimeLine.Children.Add(img_TimelineDot);

                BoxView bottom = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 5,
                    Color = Color.FromHex("#ccc")
                };
                stack_TimeLine.Children.Add(bottom);
            }
            else if (missionLevelModel.Level == Level)
            {
                // Gray above and red below makes the color switch exactly at the current dot,
                // matching the gray bottom of the row above and the red top of the row below.
                BoxView top = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 5,
                    Color = Color.FromHex("#ccc")
                };
                stack_TimeLine.Children.Add(top);

                FFImageLoading.Svg.Forms.SvgCachedImage img_TimelineDot = new FFImageLoading.Svg.Forms.SvgCachedImage
                {
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 15,
                    HeightRequest = 15,
                    Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("shape_oval_red.svg")
                };
                stack_TimeLine.Children.Add(img_TimelineDot);

                BoxView bottom = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 5,
                    Color = Statics.WelvetoRed
                };
                stack_TimeLine.Children.Add(bottom);
            }

            // Text layout is the same as in the first and last templates. Only the current level
            // gets the arrow and the red card.
            if (missionLevelModel.Level == Level)
            {
                FFImageLoading.Svg.Forms.SvgCachedImage img_TimelineRedArrow = new FFImageLoading.Svg.Forms.SvgCachedImage
                {
                    Margin = new Thickness(0, 0, -5, 0),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 18,
                    HeightRequest = 30,
                    Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("shape_left_arrow_red.svg")
                };
                internalGrid.Children.Add(img_TimelineRedArrow, 1, 0);

                Frame frame_Customffset = new Frame
                {
                    CornerRadius = 10,
                    HasShadow = false,
                    Padding = 0,
                    Margin = 0,
                    IsClippedToBounds = true,
                    BackgroundColor = Color.Transparent
                };
                internalGrid.Children.Add(frame_Customffset, 2, 0);

                StackLayout stack_Timeline_Front = new StackLayout
                {
                    Padding = 20,
                    Margin = 0,
                    Spacing = 0,
                    BackgroundColor = Statics.WelvetoRed
                };
                frame_Customffset.Content = stack_Timeline_Front;

                Label lbl_TitleTop = new Label
                {
                    TextColor = Color.White,
                    FontSize = 16,
                    Text = missionLevelModel.LevelText,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                stack_Timeline_Front.Children.Add(lbl_TitleTop);

                Label lbl_TitleBottom = new Label
                {
                    TextColor = Color.White,
                    FontSize = 16,
                    Text = missionLevelModel.LevelSubText,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                stack_Timeline_Front.Children.Add(lbl_TitleBottom);
            }
            else
            {
                Label lbl_TitleTop = new Label
                {
                    Margin = new Thickness(10, 0),
                    Text = missionLevelModel.LevelText + " " + missionLevelModel.LevelSubText,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                internalGrid.Children.Add(lbl_TitleTop, 2, 0);
            }

            return internalGrid;
        }

        /// <summary>
        /// Index of the current level, compared with each MissionLevelModel.Level by the templates.
        /// It defaults to 0, so without an assignment the first level is highlighted.
        /// </summary>
        int _level;
        /// <summary>
        /// Raises PropertyChanged only on a real change. The timeline is not redrawn here; the new
        /// value is drawn at the next OnAppearing.
        /// </summary>
        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                // Assigning the same value raises no change notification.
                if (_level == value)
                    return;

                _level = value;
                OnPropertyChanged("Level");
            }
        }
        /// <summary>
        /// Converts the list of level strings into MissionLevelModel items on the view model. Each
        /// item's Level is its zero-based position. Text before the first ':' becomes LevelText and
        /// text after it becomes LevelSubText. A string without ':' becomes LevelText only.
        /// Example: ["Junior:Entry", "Senior"] gives Level 0 "Junior"/"Entry" and Level 1 "Senior"
        /// with LevelSubText not set here.
        /// </summary>
        public List<string> PositionLevelTree
        {
            get => _positionLevelTree;
            set
            {
                // object.Equals on lists compares references, so assigning the same list instance
                // is ignored, while a different list with identical contents is rebuilt. A null
                // value returns here only while the property is still null. Otherwise the loop
                // below needs a non-null list.
                if (Equals(PositionLevelTree, value))
                    return;

                _positionLevelTree = value;

                // A new list is built and assigned as a whole, so the view model is never left
                // holding a partly filled list.
                List<MissionLevelModel> missionLevels = new List<MissionLevelModel>();

                // The levels come from position in the list, not from the strings themselves. They
                // therefore always run 0, 1, 2, … and must be matched against Level on that scale.
                int order = 0;
                foreach (var item in _positionLevelTree)
                {
                    MissionLevelModel missionLevelModel = new MissionLevelModel
                    {
                        Level = order,
                    };
                    // Only the first two colon-separated parts are kept. "A:B:C" yields LevelText
                    // "A" and LevelSubText "B", and "C" is dropped. A trailing colon, as in "A:",
                    // gives an empty LevelSubText.
                    if (item.Contains(":"))
                    {
                        missionLevelModel.LevelText = item.Split(':')[0];
                        missionLevelModel.LevelSubText = item.Split(':')[1];
                    }
                    else
                    {
                        // LevelSubText is left at whatever the new MissionLevelModel starts with.
                        missionLevelModel.LevelText = item;
                    }
                    missionLevels.Add(missionLevelModel);
                    order++;
                }

                // Storing the list does not redraw the timeline. GenerateTimeLine reads
                // MissionLevels at the next appearance.
                _viewModel.MissionLevels = missionLevels;

                // Notification is raised after MissionLevels has been replaced, so a handler
                // reading the view model sees the new levels.
                OnPropertyChanged("PositionLevelTree");
            }
        }
    }
}
