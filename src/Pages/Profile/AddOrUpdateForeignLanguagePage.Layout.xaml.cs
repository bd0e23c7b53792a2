/*
 * Builds the page's whole visual tree in code: a header with a close icon and title, a scrolling
 * form with language and level pickers, a hidden document section with certification, expiry-year
 * pickers and a numeric score entry, and a two-column button bar at the bottom. Controls that
 * later code needs are kept in fields. Every error label, the document checkbox row, the document
 * section and all four buttons start hidden and appear only when IsVisible is set elsewhere. The
 * pickers and the score entry read their values through bindings to named paths on the page's
 * BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Xamarin.Essentials;
using ApplicantApp.Behaviors;
using ApplicantApp.Constants;
using ApplicantApp.Controls;
using ApplicantApp.FormControls;
using ApplicantApp.Helpers;
using FFImageLoading.Svg.Forms;

namespace ApplicantApp.Pages.Profile
{
    public partial class AddOrUpdateForeignLanguagePage : ContentPage
    {
        /// <summary>
        /// Delete and Cancel both sit in button column 0, and Add and Update both sit in column 1,
        /// so the two stacks in a pair overlap whenever both are visible.
        /// </summary>
        private StackLayout stack_Close, stack_IWantForeignLangugeDocument, stack_Document, stack_Delete, stack_Cancel, stack_Add, stack_Update;
        private Label lbl_pageTitle, lbl_ForeignLanguageError, lbl_LevelInfo, lbl_LanguageLevelError, lbl_DocumentError, lbl_ExpireYearError, lbl_ScoreError;
        private CustomPicker picker_ForeignLanguage, picker_LanguageLevel, picker_LanguageCertification, picker_ExpireYear;
        private SvgCachedImage img_IWantForeignLangugeDocument;
        private Frame frame_Score;
        private BorderlessEntry entry_ScoreText;

        private void InitializeComponent()
        {
            var root = new StackLayout
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };

            // Header
            var header = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0, 15),
                Margin = PlatformValue(new Thickness(0), new Thickness(0, 15, 0, 0))
            };
            header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            stack_Close = new StackLayout { Spacing = 0 };
            Grid.SetRow(stack_Close, 0);
            Grid.SetColumn(stack_Close, 0);
            stack_Close.Children.Add(new SvgCachedImage
            {
                Source = ImageSource.FromFile("ic_close.svg"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20,
                HeightRequest = 20
            });
            header.Children.Add(stack_Close);

            lbl_pageTitle = new Label { TextColor = Statics.WelvetoFontGray };
            Grid.SetRow(lbl_pageTitle, 0);
            Grid.SetColumn(lbl_pageTitle, 1);
            header.Children.Add(lbl_pageTitle);
            root.Children.Add(header);

            var separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Statics.WelvetoGray
            };
            Grid.SetRow(separator, 0);
            Grid.SetColumn(separator, 1);
            root.Children.Add(separator);

            // Form
            var scroll = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            var form = new StackLayout
            {
                IsClippedToBounds = true,
                Spacing = 0,
                Padding = new Thickness(20, 0),
                Margin = new Thickness(0, 20)
            };

            var languageGrid = CreateTwoColumnGrid();

            var languageStack = CreateColumnStack(0);
            languageStack.Children.Add(CreateCaption("ForeignLanguage"));
            picker_ForeignLanguage = new CustomPicker();
            picker_ForeignLanguage.SetBinding(CustomPicker.PickerSourceProperty, "Languages");
            languageStack.Children.Add(picker_ForeignLanguage);
            lbl_ForeignLanguageError = CreateErrorLabel();
            languageStack.Children.Add(lbl_ForeignLanguageError);
            languageGrid.Children.Add(languageStack);

            var levelStack = CreateColumnStack(1);
            lbl_LevelInfo = CreateCaption("Level");
            levelStack.Children.Add(lbl_LevelInfo);
            picker_LanguageLevel = new CustomPicker();
            levelStack.Children.Add(picker_LanguageLevel);
            lbl_LanguageLevelError = CreateErrorLabel();
            levelStack.Children.Add(lbl_LanguageLevelError);
            languageGrid.Children.Add(levelStack);

            form.Children.Add(languageGrid);

            stack_IWantForeignLangugeDocument = new StackLayout
            {
                IsVisible = false,
                Spacing = 0,
                Margin = new Thickness(0, 20),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(stack_IWantForeignLangugeDocument, 0);
            Grid.SetColumn(stack_IWantForeignLangugeDocument, 0);
            img_IWantForeignLangugeDocument = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20,
                HeightRequest = 20,
                Source = ImageSource.FromFile("ic_checkbox_gray.svg")
            };
            stack_IWantForeignLangugeDocument.Children.Add(img_IWantForeignLangugeDocument);
            stack_IWantForeignLangugeDocument.Children.Add(new Label
            {
                FontSize = 14,
                Text = Translate("IWantForeignLangugeDocument"),
                TextColor = Statics.WelvetoFontGray,
                Margin = new Thickness(20, 0, 0, 0)
            });
            form.Children.Add(stack_IWantForeignLangugeDocument);

            stack_Document = new StackLayout
            {
                IsVisible = false,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0
            };

            var certificationGrid = CreateTwoColumnGrid();
            var certificationStack = CreateColumnStack(0);
            certificationStack.Children.Add(CreateCaption("Document"));
            picker_LanguageCertification = new CustomPicker();
            picker_LanguageCertification.SetBinding(CustomPicker.PickerSourceProperty, "LanguageCertifications");
            certificationStack.Children.Add(picker_LanguageCertification);
            lbl_DocumentError = CreateErrorLabel();
            certificationStack.Children.Add(lbl_DocumentError);
            certificationGrid.Children.Add(certificationStack);
            stack_Document.Children.Add(certificationGrid);

            var yearScoreGrid = CreateTwoColumnGrid();
            var yearStack = CreateColumnStack(0);
            yearStack.Children.Add(CreateCaption("Year"));
            picker_ExpireYear = new CustomPicker();
            picker_ExpireYear.SetBinding(CustomPicker.PickerSourceProperty, "ExpireYears");
            yearStack.Children.Add(picker_ExpireYear);
            lbl_ExpireYearError = CreateErrorLabel();
            yearStack.Children.Add(lbl_ExpireYearError);
            yearScoreGrid.Children.Add(yearStack);

            var scoreStack = CreateColumnStack(1);
            scoreStack.Children.Add(CreateCaption("Score"));
            frame_Score = new Frame
            {
                HasShadow = false,
                IsClippedToBounds = true,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                CornerRadius = 5f
            };
            var scoreEntryStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Statics.WelvetoEntryBGGray
            };
            entry_ScoreText = new BorderlessEntry
            {
                FontSize = 14,
                Margin = new Thickness(10, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Statics.WelvetoFontGray
            };
            entry_ScoreText.SetBinding(Entry.TextProperty, "ScoreText");
            entry_ScoreText.Behaviors.Add(new NumericValidationBehavior { CommaControl = true });
            scoreEntryStack.Children.Add(entry_ScoreText);
            frame_Score.Content = scoreEntryStack;
            scoreStack.Children.Add(frame_Score);
            lbl_ScoreError = CreateErrorLabel();
            scoreStack.Children.Add(lbl_ScoreError);
            yearScoreGrid.Children.Add(scoreStack);
            stack_Document.Children.Add(yearScoreGrid);

            form.Children.Add(stack_Document);
            scroll.Content = form;
            root.Children.Add(scroll);

            // Buttons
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

            stack_Delete = CreateButtonStack(0, Color.White, false);
            stack_Delete.Children.Add(CreateButtonLabel("Delete", Statics.WelvetoRed));
            buttonGrid.Children.Add(stack_Delete);

            stack_Cancel = CreateButtonStack(0, Color.White, false);
            stack_Cancel.Children.Add(CreateButtonLabel("Cancel", Statics.WelvetoRed));
            buttonGrid.Children.Add(stack_Cancel);

            stack_Add = CreateButtonStack(1, Statics.WelvetoRed, true);
            stack_Add.Children.Add(CreateButtonLabel("Add", Color.White));
            buttonGrid.Children.Add(stack_Add);

            stack_Update = CreateButtonStack(1, Statics.WelvetoRed, true);
            stack_Update.Children.Add(CreateButtonLabel("Update", Color.White));
            buttonGrid.Children.Add(stack_Update);

            root.Children.Add(buttonGrid);

            Content = root;
        }

        private static string Translate(string key)
        {
            // Calls the TranslateExtension markup extension directly with a null service provider,
            // so text built in code is localized the same way as XAML, and casts the result to
            // string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static T PlatformValue<T>(T android, T ios)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return ios;
                // On any platform other than Android or iOS this returns the type's default: zero
                // thickness for the header margin and a HeightRequest of 0 for the button stacks.
                default:
                    return default(T);
            }
        }

        private static Grid CreateTwoColumnGrid()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            // Both columns use the same 5-star weight, so each takes half the width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            return grid;
        }

        private static StackLayout CreateColumnStack(int column)
        {
            // Column 0 gets a right margin of 5 and any other column gets a left margin of 5,
            // which leaves a gap of 10 between the two halves of a grid.
            var stack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = column == 0 ? new Thickness(0, 0, 5, 0) : new Thickness(5, 0, 0, 0)
            };
            Grid.SetRow(stack, 0);
            Grid.SetColumn(stack, column);
            return stack;
        }

        private static Label CreateCaption(string key)
        {
            return new Label
            {
                Text = Translate(key),
                TextColor = Statics.WelvetoFontGray,
                FontSize = 14,
                Margin = new Thickness(0, 10, 0, 10)
            };
        }

        private static Label CreateErrorLabel()
        {
            return new Label
            {
                IsVisible = false,
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                Margin = new Thickness(0, 10, 0, 10)
            };
        }

        private static StackLayout CreateButtonStack(int column, Color background, bool noSpacing)
        {
            // HeightRequest resolves to 50 on Android and 55 on iOS.
            var stack = new StackLayout
            {
                IsVisible = false,
                BackgroundColor = background,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(20, 0),
                HeightRequest = PlatformValue(50d, 55d)
            };
            // When noSpacing is false, the StackLayout keeps its default spacing.
            if (noSpacing)
            {
                stack.Spacing = 0;
            }
            Grid.SetRow(stack, 0);
            Grid.SetColumn(stack, column);
            return stack;
        }

        private static Label CreateButtonLabel(string key, Color textColor)
        {
            var label = new Label
            {
                Text = Translate(key),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = textColor,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, 1);
            return label;
        }
    }
}
