/*
 * Builds the reference form page in code rather than XAML. It stacks four parts: a header with a
 * close icon and title, a separator line, a scrollable form and a footer of action buttons. Each
 * of the five form fields gets a caption, an entry inside a rounded frame and a hidden error
 * label. Each entry is bound to a property of the page's BindingContext, and the country-code
 * picker is bound to CountryCodes.
 */
using ApplicantApp.Behaviors;
using ApplicantApp.Constants;
using ApplicantApp.Controls;
using ApplicantApp.FormControls;
using ApplicantApp.Helpers;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddOrUpdateApplicantReferencePage : ContentPage
    {
        /// <summary>
        /// The page keeps these controls in fields so other members of this partial class can read
        /// entries, show error labels and toggle buttons after InitializeComponent runs.
        /// </summary>
        private StackLayout stack_Close;
        private Frame frame_Firstname;
        private BorderlessEntry entry_Firstname;
        private Label lbl_FirstnameError;
        private Frame frame_Lastname;
        private BorderlessEntry entry_Lastname;
        private Label lbl_LastnameError;
        private CustomPicker picker_CountryCode;
        private Frame frame_MobilePhone;
        private BorderlessEntry entry_MobilePhone;
        private Label lbl_CellPhoneError;
        private Frame frame_WorkingCompanyAndUnit;
        private BorderlessEntry entry_WorkingCompanyAndUnit;
        private Label lbl_WorkingCompanyError;
        private Frame frame_Title;
        private BorderlessEntry entry_Title;
        private Label lbl_TitleError;
        private StackLayout stack_Delete;
        private StackLayout stack_Cancel;
        private StackLayout stack_Add;
        private StackLayout stack_Update;

        /// <summary>
        /// Builds the tree and sets Content. The fields stay null until this runs. On iOS the
        /// header gets an extra 15 top margin. The phone row pairs a 120-wide picker with a numeric
        /// entry capped at 10 characters.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new StackLayout
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };

            // Header with close icon and title
            var header = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0, 15),
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 15, 0, 0) : new Thickness(0)
            };
            header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            stack_Close = new StackLayout { Spacing = 0 };
            Grid.SetRow(stack_Close, 0);
            Grid.SetColumn(stack_Close, 0);
            stack_Close.Children.Add(new SvgCachedImage
            {
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("ic_close.svg"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20,
                HeightRequest = 20
            });
            header.Children.Add(stack_Close);

            var titleLabel = new Label
            {
                Text = "Referans Bilgileri",
                TextColor = Statics.WelvetoFontGray
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            header.Children.Add(titleLabel);
            root.Children.Add(header);

            var separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Statics.WelvetoGray
            };
            Grid.SetRow(separator, 0);
            Grid.SetColumn(separator, 1);
            root.Children.Add(separator);

            // Form fields
            var scroll = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            var form = new StackLayout
            {
                IsClippedToBounds = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness(20, 0),
                Margin = new Thickness(0, 20)
            };

            form.Children.Add(CreateCaption("Firstname"));
            entry_Firstname = CreateEntry("FirstnameText", 50);
            frame_Firstname = CreateEntryFrame(entry_Firstname);
            form.Children.Add(frame_Firstname);
            lbl_FirstnameError = CreateErrorLabel();
            form.Children.Add(lbl_FirstnameError);

            form.Children.Add(CreateCaption("Lastname"));
            entry_Lastname = CreateEntry("LastnameText", 50);
            frame_Lastname = CreateEntryFrame(entry_Lastname);
            form.Children.Add(frame_Lastname);
            lbl_LastnameError = CreateErrorLabel();
            form.Children.Add(lbl_LastnameError);

            form.Children.Add(CreateCaption("CellPhone"));
            var phoneGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            phoneGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            phoneGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            phoneGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var countryCodeStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            Grid.SetRow(countryCodeStack, 0);
            Grid.SetColumn(countryCodeStack, 0);
            picker_CountryCode = new CustomPicker();
            picker_CountryCode.SetBinding(CustomPicker.PickerSourceProperty, "CountryCodes");
            countryCodeStack.Children.Add(picker_CountryCode);
            phoneGrid.Children.Add(countryCodeStack);

            var mobilePhoneStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(mobilePhoneStack, 0);
            Grid.SetColumn(mobilePhoneStack, 1);
            entry_MobilePhone = CreateEntry("MobilePhoneText", 10);
            entry_MobilePhone.Behaviors.Add(new NumericValidationBehavior { CommaControl = false });
            frame_MobilePhone = CreateEntryFrame(entry_MobilePhone);
            mobilePhoneStack.Children.Add(frame_MobilePhone);
            phoneGrid.Children.Add(mobilePhoneStack);
            form.Children.Add(phoneGrid);

            lbl_CellPhoneError = CreateErrorLabel();
            form.Children.Add(lbl_CellPhoneError);

            form.Children.Add(CreateCaption("WorkingCompanyAndUnit"));
            entry_WorkingCompanyAndUnit = CreateEntry("WorkingCompanyAndUnitText", 50);
            frame_WorkingCompanyAndUnit = CreateEntryFrame(entry_WorkingCompanyAndUnit);
            form.Children.Add(frame_WorkingCompanyAndUnit);
            lbl_WorkingCompanyError = CreateErrorLabel();
            form.Children.Add(lbl_WorkingCompanyError);

            form.Children.Add(CreateCaption("Title"));
            entry_Title = CreateEntry("TitleText", 50);
            frame_Title = CreateEntryFrame(entry_Title);
            form.Children.Add(frame_Title);
            lbl_TitleError = CreateErrorLabel();
            form.Children.Add(lbl_TitleError);

            scroll.Content = form;
            root.Children.Add(scroll);

            // Footer buttons
            var footer = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            footer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            stack_Delete = CreateFooterButton("Delete", 0, Color.White, Statics.WelvetoRed);
            footer.Children.Add(stack_Delete);

            stack_Cancel = CreateFooterButton("Cancel", 0, Color.White, Statics.WelvetoRed);
            footer.Children.Add(stack_Cancel);

            stack_Add = CreateFooterButton("Add", 1, Statics.WelvetoRed, Color.White);
            stack_Add.Spacing = 0;
            footer.Children.Add(stack_Add);

            stack_Update = CreateFooterButton("Update", 1, Statics.WelvetoRed, Color.White);
            stack_Update.Spacing = 0;
            footer.Children.Add(stack_Update);

            root.Children.Add(footer);

            Content = root;
        }

        /// <summary>
        /// Calls the markup extension directly with a null service provider and casts its result to
        /// string, so captions and button texts are looked up once, at build time.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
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

        /// <summary>
        /// The binding path is resolved against the page's BindingContext. MaxLength caps typed
        /// input, for example 50 for names and 10 for the phone number.
        /// </summary>
        private static BorderlessEntry CreateEntry(string bindingPath, int maxLength)
        {
            var entry = new BorderlessEntry
            {
                FontSize = 14,
                Margin = new Thickness(10, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Statics.WelvetoFontGray,
                MaxLength = maxLength
            };
            entry.SetBinding(Entry.TextProperty, bindingPath);
            return entry;
        }

        /// <summary>
        /// Wraps the entry in a 40-high gray horizontal row. The frame clips to bounds, so its
        /// corner radius of 5 also rounds the gray background.
        /// </summary>
        private static Frame CreateEntryFrame(BorderlessEntry entry)
        {
            var container = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Statics.WelvetoEntryBGGray
            };
            container.Children.Add(entry);

            return new Frame
            {
                HasShadow = false,
                IsClippedToBounds = true,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                CornerRadius = 5f,
                Content = container
            };
        }

        /// <summary>
        /// Every footer button starts hidden. Delete and Cancel share column 0, and Add and Update
        /// share column 1, so other code must show at most one per column.
        /// </summary>
        private static StackLayout CreateFooterButton(string key, int column, Color background, Color textColor)
        {
            var stack = new StackLayout
            {
                IsVisible = false,
                BackgroundColor = background,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(20, 0),
                HeightRequest = FooterHeight()
            };
            Grid.SetRow(stack, 0);
            Grid.SetColumn(stack, column);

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
            stack.Children.Add(label);

            return stack;
        }

        private static double FooterHeight()
        {
            // Footer height is 50 on Android, 55 on iOS and 0 on any other platform.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return 50d;
                case Device.iOS:
                    return 55d;
                default:
                    return 0d;
            }
        }
    }
}
