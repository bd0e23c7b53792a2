/*
 * Builds the profile update page's whole visual tree in code: a top bar with a back arrow and
 * title, a horizontally scrolling strip of five numbered step tabs, a scrollable body, and a
 * two-column Back/Continue row. InitializeComponent keeps in fields the controls the rest of the
 * partial class works with, such as each step's frame, hidden check-mark image and number label,
 * and the empty stack_Content that receives the body. Static helpers build each tab and separator,
 * resolve SVG sources and translated text, and pick per-platform values.
 */
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileUpdatePage : ContentPage
    {
        private StackLayout stack_TopBack;
        private StackLayout stack_Header;
        private ScrollView scroll_TapScroll;
        private StackLayout stack_TabButtons;
        private Frame frame_Experince;
        private SvgCachedImage img_ExperienceOK;
        private Label lbl_ExperieneStep;
        private Frame frame_Education;
        private SvgCachedImage img_EducationOK;
        private Label lbl_EducationStep;
        private Frame frame_Competence;
        private SvgCachedImage img_CompetenceOK;
        private Label lbl_CompetenceStep;
        private Frame frame_GeneralInfo;
        private SvgCachedImage img_GeneralInfoOK;
        private Label lbl_GeneralInfoStep;
        private Frame frame_PreviewProfile;
        private SvgCachedImage img_PreviewProfileOK;
        private Label lbl_PreviewProfileStep;
        private ScrollView scroll_Body;
        private StackLayout stack_Content;
        private StackLayout stack_Back;
        private StackLayout stack_Continue;
        private Label lbl_Continue;

        /// <summary>
        /// Children are added to root in order (top bar, step header, body, buttons), and that
        /// order sets their vertical position; every field declared above is null until this method
        /// runs.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White
            };

            // Top bar with back arrow and title
            var topBar = new StackLayout
            {
                BackgroundColor = Color.FromRgb(245, 245, 245),
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start
            };

            var titleGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0, 15),
                Margin = ForPlatform(new Thickness(0), new Thickness(0, 15, 0, 0))
            };
            titleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            stack_TopBack = new StackLayout { Spacing = 0 };
            stack_TopBack.Children.Add(new SvgCachedImage
            {
                Source = FileSource("ic_arrow_back1.svg"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 20,
                HeightRequest = 20
            });
            titleGrid.Children.Add(stack_TopBack, 0, 0);

            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = Translate("ProfileInfo"),
                FontSize = 20,
                TextColor = Statics.WelvetoFontGray
            };
            titleGrid.Children.Add(titleLabel, 1, 0);

            topBar.Children.Add(titleGrid);
            root.Children.Add(topBar);

            // Step tabs
            stack_Header = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(20),
                MinimumHeightRequest = 35,
                Margin = new Thickness(0)
            };

            scroll_TapScroll = new ScrollView
            {
                VerticalOptions = LayoutOptions.Fill,
                Orientation = ScrollOrientation.Horizontal,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never
            };

            stack_TabButtons = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 2
            };

            frame_Experince = CreateStepFrame("1", "Experience_Upper", "ic_okey.svg", Statics.WelvetoRed, Color.White, out img_ExperienceOK, out lbl_ExperieneStep);
            stack_TabButtons.Children.Add(frame_Experince);
            stack_TabButtons.Children.Add(CreateStepSeparator());

            frame_Education = CreateStepFrame("2", "Education_Upper", "ic_okey_gray.svg", Statics.WelvetoLigthGray, Statics.WelvetoFontGray, out img_EducationOK, out lbl_EducationStep);
            stack_TabButtons.Children.Add(frame_Education);
            stack_TabButtons.Children.Add(CreateStepSeparator());

            frame_Competence = CreateStepFrame("3", "Competences_Upper", "ic_okey.svg", Statics.WelvetoLigthGray, Statics.WelvetoFontGray, out img_CompetenceOK, out lbl_CompetenceStep);
            stack_TabButtons.Children.Add(frame_Competence);
            stack_TabButtons.Children.Add(CreateStepSeparator());

            frame_GeneralInfo = CreateStepFrame("4", "GeneralInfosUpper", "ic_okey.svg", Statics.WelvetoLigthGray, Statics.WelvetoFontGray, out img_GeneralInfoOK, out lbl_GeneralInfoStep);
            stack_TabButtons.Children.Add(frame_GeneralInfo);
            stack_TabButtons.Children.Add(CreateStepSeparator());

            frame_PreviewProfile = CreateStepFrame("5", "PreviewProfile", "ic_okey.svg", Statics.WelvetoLigthGray, Statics.WelvetoFontGray, out img_PreviewProfileOK, out lbl_PreviewProfileStep);
            stack_TabButtons.Children.Add(frame_PreviewProfile);

            scroll_TapScroll.Content = stack_TabButtons;
            stack_Header.Children.Add(scroll_TapScroll);
            root.Children.Add(stack_Header);

            // Body
            var bodyContainer = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            scroll_Body = new ScrollView
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            stack_Content = new StackLayout { VerticalOptions = LayoutOptions.Fill };
            scroll_Body.Content = stack_Content;
            bodyContainer.Children.Add(scroll_Body);
            root.Children.Add(bodyContainer);

            // Bottom buttons
            var buttonGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            stack_Back = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(20, 0),
                HeightRequest = ForPlatform(50d, 55d)
            };

            var backLabel = new Label
            {
                Text = Translate("TurnBack"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Statics.WelvetoRed,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(backLabel, 0);
            Grid.SetColumn(backLabel, 1);
            stack_Back.Children.Add(backLabel);
            buttonGrid.Children.Add(stack_Back, 0, 0);

            stack_Continue = new StackLayout
            {
                BackgroundColor = Statics.WelvetoRed,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0),
                Spacing = 0,
                Padding = new Thickness(20, 0),
                HeightRequest = ForPlatform(50d, 55d)
            };

            lbl_Continue = new Label
            {
                Text = Translate("Continue"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(lbl_Continue, 0);
            Grid.SetColumn(lbl_Continue, 1);
            stack_Continue.Children.Add(lbl_Continue);
            buttonGrid.Children.Add(stack_Continue, 1, 0);

            root.Children.Add(buttonGrid);

            Content = root;
        }

        /// <summary>
        /// Builds one rounded, clipped tab and hands its check mark and number label back through
        /// out parameters so the caller can change them later.
        /// </summary>
        private static Frame CreateStepFrame(string stepNumber, string titleKey, string checkImage, Color background, Color textColor, out SvgCachedImage checkMark, out Label stepLabel)
        {
            var frame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                CornerRadius = 18,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(15, 10),
                IsClippedToBounds = true,
                BackgroundColor = background
            };
            // Auto row and columns make each tab as wide as its number plus title, which is why
            // the strip needs horizontal scrolling.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Starts hidden, so at first only the step number shows in the shared cell.
            checkMark = new SvgCachedImage
            {
                IsVisible = false,
                Source = FileSource(checkImage),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 14,
                HeightRequest = 14
            };
            grid.Children.Add(checkMark, 0, 0);

            stepLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = 14,
                TextColor = textColor,
                Text = stepNumber
            };
            // Placed in the same cell (0, 0) as the check mark, so the two overlap rather than sit
            // side by side.
            grid.Children.Add(stepLabel, 0, 0);

            var titleLabel = new Label
            {
                Margin = new Thickness(15, 0, 0, 0),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = 14,
                TextColor = textColor,
                Text = Translate(titleKey)
            };
            grid.Children.Add(titleLabel, 1, 0);

            frame.Content = grid;
            return frame;
        }

        private static BoxView CreateStepSeparator()
        {
            // A 2-unit line in 20%-opaque black that sits between neighbouring tabs.
            return new BoxView
            {
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = new Color(0, 0, 0, 0.2)
            };
        }

        private static ImageSource FileSource(string file)
        {
            // Uses FFImageLoading's converter, so a bare file name resolves the same way an XAML
            // string source would.
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(file);
        }

        private static string Translate(string key)
        {
            // A null service provider is passed, so this only works while
            // TranslateExtension.ProvideValue does not use it.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static T ForPlatform<T>(T android, T iOS)
        {
            // Platforms other than Android and iOS get default(T): HeightRequest =
            // ForPlatform(50d, 55d) gives 50 on Android, 55 on iOS and 0 elsewhere, and a
            // Thickness becomes all zeros.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return iOS;
                default:
                    return default(T);
            }
        }
    }
}
