/*
 * Builds a vertical timeline of an application's stages in code at run time. OnAppearing waits
 * briefly, asks the view model to load the timeline for ApplicationId, and on success PrepareUI
 * rebuilds stack_Container on the main thread from _viewModel.Stages. Each stage is routed by its
 * ProcessStatus to a passed, current or future builder. That builder stacks a rounded header from
 * GenerateStageHeader, thin BoxView connector lines, rows from GeneratePassedProcessViewItem or
 * GenerateCurrentProcessViewItem, and, when Duration is positive, a duration badge from
 * PrepareSLADuration. ApplicationId has to be set before OnAppearing runs, because the load reads
 * it only at that point.
 */
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels.Timeline;
using ApplicantApp.ViewModels.ApplicationProcess;
using FFImageLoading.Svg.Forms;
using Plugin.Connectivity;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using StageItemModel = ApplicantApp.Services.ApiModels.Timeline.ProcessItemModel;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationVerticalTimelineView : ContentView
    {
        public ApplicationVerticalTimelineView()
        {
            // Creates the XAML-declared elements, including stack_Container, which every stage
            // builder below appends to.
            InitializeComponent();
            // The _viewModel field initializer runs before this constructor body, so the view is
            // bound to an existing instance here, not to null.
            BindingContext = _viewModel;
        }

        #region Properties

        /// <summary>
        /// Created once per view and read by BuildUI, PrepareUI and PrepareFutureStageViewItem,
        /// which all work from its Stages list.
        /// </summary>
        ApplicationVerticalTimelineViewViewModel _viewModel = new ApplicationVerticalTimelineViewViewModel();

        Guid _applicationId;
        /// <summary>
        /// Identifier handed to GetVerticalTimeline when BuildUI runs. Changing it only raises
        /// PropertyChanged and does not reload, so a new value shows only after the next
        /// OnAppearing call.
        /// </summary>
        public Guid ApplicationId
        {
            get => _applicationId;
            set
            {
                // Assigning the current value returns early, so no PropertyChanged is raised for
                // an assignment that changes nothing.
                if (_applicationId == value)
                {
                    return;
                }

                _applicationId = value;
                OnPropertyChanged(nameof(ApplicationId));
            }
        }

        #endregion

        /// <summary>
        /// Called by the host when its page appears; each call fetches the timeline again and fully
        /// redraws it.
        /// </summary>
        public async Task OnAppearing()
        {
            await BuildUI();
        }

        async Task BuildUI()
        {
            // Fixed half-second pause; every call waits this long before anything is fetched or
            // drawn.
            await Task.Delay(500);

            // Run wraps the timeline request and yields a bool; only true leads to drawing, so on
            // false whatever stack_Container already holds is left unchanged.
            if (await _viewModel.Run(_viewModel.GetVerticalTimeline(ApplicationId)))
            {
                // Drawing changes the view tree, so it is posted to the main thread. The post is
                // not awaited, so OnAppearing can complete before PrepareUI has run.
                Device.BeginInvokeOnMainThread(() =>
                {
                    PrepareUI();
                });
            }
        }

        /// <summary>
        /// Rebuilds the whole timeline from _viewModel.Stages, one stage container per stage, in
        /// list order.
        /// </summary>
        void PrepareUI()
        {
            // Clearing first keeps a repeated OnAppearing from appending a second copy of every
            // stage.
            stack_Container.Children.Clear();
            // A stage whose Status is none of Passed, Current or Future matches no branch and adds
            // nothing.
            foreach (var stage in _viewModel.Stages)
            {
                if (stage.Status == ProcessStatus.Passed)
                {
                    PreparePassedStageViewItem(stage);
                }
                else if (stage.Status == ProcessStatus.Current)
                {
                    PrepareCurrentStageViewItem(stage);
                }
                else if (stage.Status == ProcessStatus.Future)
                {
                    PrepareFutureStageViewItem(stage);
                }
            }
        }

        /// <summary>
        /// Returns a pill-shaped header: a Frame with CornerRadius 20 and clipping wraps a
        /// horizontal stack holding a 20x20 icon and the stage name. Background and text color come
        /// from Status; the icon file comes from StageValue plus Status, with white art for passed
        /// and current and gray art for future. If Status is none of the three, both colors stay
        /// transparent. If StageValue is NA or a category not listed, headerIcon stays null and the
        /// image is still added with no source.
        /// </summary>
        View GenerateStageHeader(StageItemModel stageItem)
        {
            var headerBg = Color.Transparent;
            var headerText = Color.Transparent;
            ImageSource headerIcon = null;

            if (stageItem.Status == ProcessStatus.Passed)
            {
                headerBg = Statics.WelvetoRed;
                headerText = Color.White;
            }
            else if (stageItem.Status == ProcessStatus.Current)
            {
                headerBg = Color.FromHex("#4d4d4d");
                headerText = Color.White;
            }
            else if (stageItem.Status == ProcessStatus.Future)
            {
                headerBg = Color.White;
                headerText = Color.FromHex("#cc000000");
            }

            if (stageItem.StageValue != ApplicationStageCategories.NA)
            {
                if (stageItem.StageValue == ApplicationStageCategories.Application)
                {
                    if (stageItem.Status == ProcessStatus.Passed || stageItem.Status == ProcessStatus.Current)
                    {
                        headerIcon = SvgImageSource.FromFile("tab_submission_white.svg");
                    }
                    else if (stageItem.Status == ProcessStatus.Future)
                    {
                        headerIcon = SvgImageSource.FromFile("tab_submission_gray.svg");
                    }
                }
                else if (stageItem.StageValue == ApplicationStageCategories.ToolProcess)
                {
                    if (stageItem.Status == ProcessStatus.Passed || stageItem.Status == ProcessStatus.Current)
                    {
                        headerIcon = SvgImageSource.FromFile("tab_toolprocess_white.svg");
                    }
                    else if (stageItem.Status == ProcessStatus.Future)
                    {
                        headerIcon = SvgImageSource.FromFile("tab_toolprocess_gray.svg");
                    }
                }
                else if (stageItem.StageValue == ApplicationStageCategories.Interviews)
                {
                    if (stageItem.Status == ProcessStatus.Passed || stageItem.Status == ProcessStatus.Current)
                    {
                        headerIcon = SvgImageSource.FromFile("tap_interviews_white.svg");
                    }
                    else if (stageItem.Status == ProcessStatus.Future)
                    {
                        headerIcon = SvgImageSource.FromFile("tap_interviews_gray.svg");
                    }
                }
                else if (stageItem.StageValue == ApplicationStageCategories.Offer)
                {
                    if (stageItem.Status == ProcessStatus.Passed || stageItem.Status == ProcessStatus.Current)
                    {
                        headerIcon = SvgImageSource.FromFile("tap_proposal_white.svg");
                    }
                    else if (stageItem.Status == ProcessStatus.Future)
                    {
                        headerIcon = SvgImageSource.FromFile("tap_proposal_gray.svg");
                    }
                }
                else if (stageItem.StageValue == ApplicationStageCategories.Evaluation)
                {
                    if (stageItem.Status == ProcessStatus.Passed || stageItem.Status == ProcessStatus.Current)
                    {
                        headerIcon = SvgImageSource.FromFile("tap_evaluation_white.svg");
                    }
                    else if (stageItem.Status == ProcessStatus.Future)
                    {
                        headerIcon = SvgImageSource.FromFile("tap_evaluation_gray.svg");
                    }
                }
                else if (stageItem.StageValue == ApplicationStageCategories.PreBoarding)
                {
                    if (stageItem.Status == ProcessStatus.Passed || stageItem.Status == ProcessStatus.Current)
                    {
                        headerIcon = SvgImageSource.FromFile("tap_preboarding_white.svg");
                    }
                    else if (stageItem.Status == ProcessStatus.Future)
                    {
                        headerIcon = SvgImageSource.FromFile("tap_preboarding_gray.svg");
                    }
                }
            }

            // The Frame is transparent and clips to its rounded bounds, so the visible fill comes
            // from headerView and its corners are cut by CornerRadius 20.
            var headerFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.Start,
                Padding = 0,
                Margin = 0,
                IsClippedToBounds = true,
                CornerRadius = 20,
                BackgroundColor = Color.Transparent,
                HasShadow = false
            };

            // HorizontalOptions Start on both the Frame and this stack keeps the pill as wide as
            // icon, text and the 10 padding, not the full row.
            var headerView = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = headerBg,
                Spacing = 0,
                Padding = 10,
                Margin = 0,
            };

            headerFrame.Content = headerView;

            var icon = new SvgCachedImage
            {
                Source = headerIcon,
                Margin = new Thickness(0, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 20,
                HeightRequest = 20,
                Aspect = Aspect.AspectFit
            };

            headerView.Children.Add(icon);

            var headerText_Label = new Label
            {
                AutomationId = "lbl_StageName",
                Text = stageItem.Name,
                FontSize = 14,
                TextColor = headerText
            };

            headerView.Children.Add(headerText_Label);

            return headerFrame;
        }

        /// <summary>
        /// Returns the 2-wide vertical connector under a header. Passed and current stages get a
        /// 20-high line in their header color; future stages get a 60-high light line. Any other
        /// status leaves a transparent line of height 0. The left margin of 24 matches the other
        /// stage-level connector lines built in this class.
        /// </summary>
        View GenerateStageHeaderLine(StageItemModel stageItem)
        {
            var headerLineColor = Color.Transparent;
            double height = 0;

            if (stageItem.Status == ProcessStatus.Passed)
            {
                headerLineColor = Statics.WelvetoRed;
                height = 20;
            }
            else if (stageItem.Status == ProcessStatus.Current)
            {
                headerLineColor = Color.FromHex("#4d4d4d");
                height = 20;
            }
            else if (stageItem.Status == ProcessStatus.Future)
            {
                headerLineColor = Color.FromHex("#cacaca");
                height = 60;
            }

            var headerLine = new BoxView
            {
                Color = headerLineColor,
                HeightRequest = height,
                Margin = new Thickness(24, 2, 0, 0),
                WidthRequest = 2,
                HorizontalOptions = LayoutOptions.Start
            };

            return headerLine;
        }

        /// <summary>
        /// Appends one passed stage: header, 20-high red line, the process rows joined by 10-high
        /// red connectors, then a closing 20-high red line. A null stage adds nothing. ProcessItems
        /// is enumerated directly, so it must not be null; when it is empty only the header and the
        /// two lines are drawn.
        /// </summary>
        void PreparePassedStageViewItem(StageItemModel stageItem)
        {
            if (stageItem == null)
            {
                return;
            }

            // Horizontal padding 20 indents the whole stage, and Spacing 0 lets consecutive lines
            // touch so the rail reads as one line.
            var gridContainer = new StackLayout
            {
                Margin = 0,
                Padding = new Thickness(20, 0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            var headerView = GenerateStageHeader(stageItem);
            gridContainer.Children.Add(headerView);

            var headerLine = GenerateStageHeaderLine(stageItem);
            gridContainer.Children.Add(headerLine);

            var processContainer = new StackLayout
            {
                Spacing = 0,
                Margin = 0,
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            foreach (var process in stageItem.ProcessItems)
            {
                var ui = GeneratePassedProcessViewItem(process);
                processContainer.Children.Add(ui);

                // Last() is reached only inside the loop, so an empty list never calls it. For
                // three items the sequence is row, connector, row, connector, row, with nothing
                // after the final row.
                if (process != stageItem.ProcessItems.Last())
                {
                    processContainer.Children.Add(new BoxView
                    {
                        Color = Statics.WelvetoRed,
                        HeightRequest = 10,
                        WidthRequest = 2,
                        Margin = new Thickness(24, 0, 0, 0),
                        HorizontalOptions = LayoutOptions.Start
                    });
                }
            }

            gridContainer.Children.Add(processContainer);
            // Drawn even after the last process; its bottom margin of 2 leaves a small gap before
            // the next stage's header.
            gridContainer.Children.Add(new BoxView
            {
                Color = Statics.WelvetoRed,
                HeightRequest = 20,
                WidthRequest = 2,
                Margin = new Thickness(24, 0, 0, 2),
                HorizontalOptions = LayoutOptions.Start
            });

            stack_Container.Children.Add(gridContainer);
        }

        /// <summary>
        /// Appends the current stage. Like the passed builder it stacks header, header line and
        /// process rows joined by 10-high connectors, but in the #4d4d4d color; it highlights the
        /// last process through GenerateCurrentProcessViewItem and then adds light lines and the
        /// duration badge depending on StageValue and Duration.
        /// </summary>
        void PrepareCurrentStageViewItem(StageItemModel stageItem)
        {
            if (stageItem == null)
            {
                return;
            }

            var gridContainer = new StackLayout
            {
                Margin = 0,
                Padding = new Thickness(20, 0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            var headerView = GenerateStageHeader(stageItem);
            gridContainer.Children.Add(headerView);

            var headerLine = GenerateStageHeaderLine(stageItem);
            gridContainer.Children.Add(headerLine);

            var processContainer = new StackLayout
            {
                Spacing = 0,
                Margin = 0,
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            foreach (var process in stageItem.ProcessItems)
            {
                // isLast marks the final process, which GenerateCurrentProcessViewItem draws as
                // the active one.
                var isLast = process == stageItem.ProcessItems.Last();
                // True only for the last process of a PreBoarding stage; it hides that row's lower
                // rail segment, matching the trailing lines skipped below for PreBoarding.
                // Example: three PreBoarding processes give false, false, true; three Interviews
                // processes give false each time.
                var isLast2 = isLast && stageItem.StageValue == ApplicationStageCategories.PreBoarding ? true : false;

                var ui = GenerateCurrentProcessViewItem(process, isLast, isLast2);
                processContainer.Children.Add(ui);

                if (!isLast)
                {
                    processContainer.Children.Add(new BoxView
                    {
                        Color = Color.FromHex("#4d4d4d"),
                        HeightRequest = 10,
                        WidthRequest = 2,
                        Margin = new Thickness(24, 0, 0, 0),
                        HorizontalOptions = LayoutOptions.Start
                    });
                }
            }

            gridContainer.Children.Add(processContainer);

            // PreBoarding gets no line after its processes; every other category gets a 20-high
            // light line.
            if (stageItem.StageValue != ApplicationStageCategories.PreBoarding)
            {
                var box = new BoxView
                {
                    Color = Color.FromHex("#cacaca"),
                    HeightRequest = 20,
                    WidthRequest = 2,
                    HorizontalOptions = LayoutOptions.Start
                };

                // With no duration this line ends the stage and keeps the 2 gap before the next
                // header; with a duration it has no gap, so it runs straight into the badge.
                if (stageItem.Duration == 0)
                {
                    box.Margin = new Thickness(24, 0, 0, 2);
                }
                else
                {
                    box.Margin = new Thickness(24, 0, 0, 0);
                }

                gridContainer.Children.Add(box);
            }

            // Only a positive Duration adds the badge with DurationText; zero or negative adds
            // none. Example: Interviews with Duration 3 ends line, badge, line; PreBoarding with
            // Duration 3 ends with the badge alone; Interviews with Duration 0 ends with one line
            // and the 2 gap.
            if (stageItem.Duration > 0)
            {
                gridContainer.Children.Add(PrepareSLADuration(stageItem.DurationText));

                if (stageItem.StageValue != ApplicationStageCategories.PreBoarding)
                {
                    // Line below the badge; its bottom margin of 2 is the gap before the next
                    // stage header.
                    var box = new BoxView
                    {
                        Color = Color.FromHex("#cacaca"),
                        HeightRequest = 20,
                        Margin = new Thickness(24, 0, 0, 2),
                        WidthRequest = 2,
                        HorizontalOptions = LayoutOptions.Start
                    };

                    gridContainer.Children.Add(box);
                }
            }

            stack_Container.Children.Add(gridContainer);
        }

        /// <summary>
        /// Appends a future stage: a header, then a tail that depends on whether this is the last
        /// entry of _viewModel.Stages and on Duration. A middle stage with positive Duration gets
        /// line, badge, line; a middle stage with no duration gets the 60-high light line from
        /// GenerateStageHeaderLine; the last stage gets only its header, even when it has a
        /// duration.
        /// </summary>
        void PrepareFutureStageViewItem(StageItemModel stageItem)
        {
            if (stageItem == null)
            {
                return;
            }

            var gridContainer = new StackLayout
            {
                Margin = 0,
                Padding = new Thickness(20, 0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            var headerView = GenerateStageHeader(stageItem);
            gridContainer.Children.Add(headerView);

            // Compared against the view model's final stage; Stages cannot be empty here because
            // PrepareUI is iterating it when this runs.
            var isLast = stageItem == _viewModel.Stages.Last();

            if (!isLast && stageItem.Duration > 0)
            {
                if (stageItem.Duration > 0)
                {
                    // Both lines around the badge have 0 bottom margin, unlike the current-stage
                    // builder, which ends its badge with a 2 gap.
                    var headerLine = new BoxView
                    {
                        Color = Color.FromHex("#cacaca"),
                        HeightRequest = 20,
                        WidthRequest = 2,
                        Margin = new Thickness(24, 0, 0, 0),
                        HorizontalOptions = LayoutOptions.Start
                    };

                    gridContainer.Children.Add(headerLine);

                    gridContainer.Children.Add(PrepareSLADuration(stageItem.DurationText));

                    if (!isLast)
                    {
                        var box = new BoxView
                        {
                            Color = Color.FromHex("#cacaca"),
                            HeightRequest = 20,
                            WidthRequest = 2,
                            Margin = new Thickness(24, 0, 0, 0),
                            HorizontalOptions = LayoutOptions.Start
                        };

                        gridContainer.Children.Add(box);
                    }
                }
            }
            else
            {
                // Only the last stage ends with no line, so the timeline stops at the final
                // header.
                if (stageItem != _viewModel.Stages.Last())
                {
                    var headerLine = GenerateStageHeaderLine(stageItem);
                    gridContainer.Children.Add(headerLine);
                }
            }

            stack_Container.Children.Add(gridContainer);
        }

        /// <summary>
        /// Builds the duration badge row: column 0 continues the rail with two stacked 15-high
        /// light lines, and column 1 holds an outlined box with the text. Both columns are Auto
        /// width, so the row is as wide as its content. The caller places it between connector
        /// lines inside a stage container.
        /// </summary>
        View PrepareSLADuration(string durationText)
        {
            var gridContainer = new Grid
            {
                Padding = 0,
                Margin = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                RowDefinitions = new RowDefinitionCollection() { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Auto } },
            };

            var layoutStarLine = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // The rail stack sits at row 0, column 0; its two lines total 30 high with no spacing,
            // the same height as the outline box in column 1.
            gridContainer.Children.Add(layoutStarLine, 0, 0);

            var trStarLine = new BoxView
            {
                Color = Color.FromHex("#cacaca"),
                Margin = new Thickness(24, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 15,
                WidthRequest = 2
            };

            var trEndLine = new BoxView
            {
                Color = Color.FromHex("#cacaca"),
                Margin = new Thickness(24, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 15,
                WidthRequest = 2
            };

            layoutStarLine.Children.Add(trStarLine);
            layoutStarLine.Children.Add(trEndLine);

            // Left margin 45 moves the badge right of the rail; WidthRequest 120 is the width the
            // proportional bounds below are measured against.
            var absoluteLayout = new AbsoluteLayout
            {
                Margin = new Thickness(45, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 120,
            };

            var bgDuration = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                Source = "hz_outlinebox.svg",
            };

            // X and Y proportional 0 pin the outline to the top-left, width proportional 1
            // stretches it across the layout, and height 30 is absolute because no height flag is
            // set.
            AbsoluteLayout.SetLayoutBounds(bgDuration, new Rectangle(0f, 0f, 1f, 30f));
            AbsoluteLayout.SetLayoutFlags(bgDuration, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            var lblDuration = new Label
            {
                Text = durationText,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#000"),
                FontSize = 12
            };

            // X is absolute, 20 in from the left; Y is proportional 0.8, so the label sits at 80
            // percent of the free height, that is the layout height minus its own 30; width is
            // proportional 1 and height an absolute 30.
            AbsoluteLayout.SetLayoutBounds(lblDuration, new Rectangle(20, 0.8, 1, 30));
            AbsoluteLayout.SetLayoutFlags(lblDuration, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            absoluteLayout.Children.Add(bgDuration);
            absoluteLayout.Children.Add(lblDuration);

            // The label was added after the outline, so it is drawn on top of it inside the
            // AbsoluteLayout.
            gridContainer.Children.Add(absoluteLayout, 1, 0);

            return gridContainer;
        }

        /// <summary>
        /// Builds one row of a passed stage: column 0 is a 90-high rail, 40 of line, a 10 dot and
        /// 40 of line, in Statics.WelvetoRed; column 1 is a star-width card with the description
        /// and date. Unlike GenerateCurrentProcessViewItem it has one fixed style and no
        /// highlighted variant.
        /// </summary>
        View GeneratePassedProcessViewItem(ProcessItem processItem)
        {
            var gridContainer = new Grid
            {
                Padding = 0,
                Margin = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                RowDefinitions = new RowDefinitionCollection() { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, },
            };

            var layoutvr = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            gridContainer.Children.Add(layoutvr, 0, 0);

            var trvr1 = new BoxView
            {
                Color = Statics.WelvetoRed,
                Margin = new Thickness(20, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                WidthRequest = 2
            };

            var trvr2 = new SvgCachedImage
            {
                Margin = new Thickness(20, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 10,
                HeightRequest = 10,
                Aspect = Aspect.AspectFit,
                Source = SvgImageSource.FromFile("hz_oval_redwhite.svg")
            };

            var trvr3 = new BoxView
            {
                Color = Statics.WelvetoRed,
                Margin = new Thickness(20, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                WidthRequest = 2
            };

            layoutvr.Children.Add(trvr1);
            layoutvr.Children.Add(trvr2);
            layoutvr.Children.Add(trvr3);

            // Left margin 30 spaces the card from the rail; the horizontal orientation puts the
            // arrow to the left of the card.
            var processInfoContainer = new StackLayout
            {
                Margin = new Thickness(30, 0, 0, 0),
                Padding = 0,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            gridContainer.Children.Add(processInfoContainer, 1, 0);

            // The right margin of -4 makes the card overlap the arrow's edge, so the arrow reads
            // as attached to the card.
            var imgArrow = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, -4, 0),
                WidthRequest = 20,
                HeightRequest = 20,
                Aspect = Aspect.AspectFit,
                Source = SvgImageSource.FromFile("hz_left_arrow_lightgray.svg")
            };

            processInfoContainer.Children.Add(imgArrow);

            var frameInfo = new StackLayout
            {
                Margin = 0,
                Padding = 15,
                Spacing = 0,
                BackgroundColor = Color.FromHex("#ececec"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // Description is top-aligned and the date bottom-aligned, and both expand vertically,
            // so any extra card height falls between them.
            var lblDescription = new Label
            {
                AutomationId = "lbl_ProcessDescription",
                Text = processItem.Description,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                FontSize = 16,
                TextColor = Color.FromHex("#cc000000")
            };

            var lblDate = new Label
            {
                AutomationId = "lbl_ProcessDate",
                Text = processItem.DateText,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.End,
                FontSize = 14,
                TextColor = Color.FromHex("#99000000")
            };

            // Adding description before date puts the description above the date inside the card.
            processInfoContainer.Children.Add(frameInfo);
            frameInfo.Children.Add(lblDescription);
            frameInfo.Children.Add(lblDate);

            return gridContainer;
        }

        /// <summary>
        /// Same layout as GeneratePassedProcessViewItem but in the #4d4d4d rail color, with two
        /// switches. isLastRecord marks the active process: dark dot, light lower segment, dark
        /// arrow, dark card and white text. isLastProcess hides the lower segment. Each element is
        /// built with the default style and then overwritten when isLastRecord is true.
        /// </summary>
        View GenerateCurrentProcessViewItem(ProcessItem processItem, bool isLastRecord, bool isLastProcess = false)
        {
            var gridContainer = new Grid
            {
                Padding = 0,
                Margin = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                RowDefinitions = new RowDefinitionCollection() { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, },
            };

            var layoutvr = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            gridContainer.Children.Add(layoutvr, 0, 0);

            var trvr1 = new BoxView
            {
                Color = Color.FromHex("#4d4d4d"),
                Margin = new Thickness(20, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                WidthRequest = 2
            };

            var trvr2 = new SvgCachedImage
            {
                Margin = new Thickness(20, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 10,
                HeightRequest = 10,
                Aspect = Aspect.AspectFit,
                Source = SvgImageSource.FromFile("hz_oval_graywhite.svg")
            };

            if (isLastRecord)
            {
                trvr2.Source = SvgImageSource.FromFile("hz_oval_darkgray.svg");
            }

            // When isLastProcess is true this segment is invisible, so StackLayout leaves it out
            // of layout and the rail stops at the dot.
            var trvr3 = new BoxView
            {
                Color = Color.FromHex("#4d4d4d"),
                IsVisible = isLastProcess == true ? false : true,
                Margin = new Thickness(20, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                WidthRequest = 2
            };

            if (isLastRecord)
            {
                // For the active process the lower segment takes the light line color, the same
                // color as the trailing line and badge rail that follow the processes.
                trvr3.Color = Color.FromHex("#cacaca");
            }

            layoutvr.Children.Add(trvr1);
            layoutvr.Children.Add(trvr2);
            layoutvr.Children.Add(trvr3);

            var processInfoContainer = new StackLayout
            {
                Margin = new Thickness(30, 0, 0, 0),
                Padding = 0,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            gridContainer.Children.Add(processInfoContainer, 1, 0);

            var imgArrow = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, -4, 0),
                WidthRequest = 20,
                HeightRequest = 20,
                Aspect = Aspect.AspectFit,
                Source = SvgImageSource.FromFile("hz_left_arrow_white.svg")
            };

            if (isLastRecord)
            {
                imgArrow.Source = SvgImageSource.FromFile("hz_left_arrow_darkgray.svg");
            }

            processInfoContainer.Children.Add(imgArrow);

            var frameInfo = new StackLayout
            {
                Margin = 0,
                Padding = 15,
                Spacing = 0,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // Dark card for the active process; the white text set for both labels below keeps it
            // readable on that background.
            if (isLastRecord)
            {
                frameInfo.BackgroundColor = Color.FromHex("4d4d4d");
            }

            var lblDescription = new Label
            {
                AutomationId = "lbl_ProcessDescription",
                Text = processItem.Description,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                FontSize = 16,
                TextColor = Color.FromHex("#cc000000")
            };

            if (isLastRecord)
            {
                lblDescription.TextColor = Color.White;
            }

            var lblDate = new Label
            {
                AutomationId = "lbl_ProcessDate",
                Text = processItem.DateText,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.End,
                FontSize = 14,
                TextColor = Color.FromHex("#99000000")
            };

            if (isLastRecord)
            {
                lblDate.TextColor = Color.White;
            }

            processInfoContainer.Children.Add(frameInfo);
            frameInfo.Children.Add(lblDescription);
            frameInfo.Children.Add(lblDate);

            return gridContainer;
        }
    }
}
