/*
 * Builds the general-information profile view entirely in code: contact fields, city and district
 * pickers, profile image and CV upload rows, and an other-information section with military status
 * and disability details. Entries and pickers start disabled, and most sections and all error
 * labels start hidden. Text and picker sources bind by name to the BindingContext.
 */
using ApplicantApp.Behaviors;
using ApplicantApp.Constants;
using ApplicantApp.Controls;
using ApplicantApp.FormControls;
using ApplicantApp.Helpers;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
    public partial class GeneralInfoView : ContentView
    {
        /// <summary>
        /// Kept as fields so other members of the class can toggle, fill or read these controls
        /// after layout.
        /// </summary>
        private CustomPicker picker_CountryCode;
        private CustomPicker picker_City;
        private CustomPicker picker_District;
        private BorderlessEntry entry_Email;
        private BorderlessEntry entry_MobilePhone;
        private BorderlessEntry control_HandicappedPercent;
        private Frame frame_MobilePhone;
        private Frame frame_UploadProfileImage;
        private Frame frame_UploadCVDocument;
        private Frame frame_UpdateMilitaryStatus;
        private Frame frame_AddDisabled;
        private Frame frame_AddHandicappedPercentage;
        private Label lbl_EmailError;
        private Label lbl_MobilePhoneError;
        private Label lbl_CityError;
        private Label lbl_DistrictError;
        private Label Label_UploadedPicture;
        private Label lbl_AddDisabledError;
        private Label lbl_HandicappedPercentError;
        private StackLayout stack_ProfilePhoto;
        private StackLayout stack_UploadProfileImage;
        private StackLayout stack_Document;
        private StackLayout stack_UploadCVDocument;
        private StackLayout stack_MilitaryStatusInner;
        private StackLayout stack_MilitaryStatus;
        private StackLayout stack_AddAddDisable;
        private StackLayout stack_DisabledInformation;
        private StackLayout stack_OtherInformation;
        private StackLayout stack_Container;
        private FlexLayout flex_SelectedDisabledItems;

        private static string Translate(string key)
        {
            // Runs the localization markup extension directly, with no service provider, and casts
            // its result to string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Children order in contentStack sets the on-screen top-to-bottom order. Content is
        /// assigned last, once the whole tree is built.
        /// </summary>
        private void InitializeComponent()
        {
            // Contact information
            entry_Email = new BorderlessEntry
            {
                IsEnabled = false,
                FontSize = 14,
                Margin = new Thickness(10, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Statics.WelvetoFontGray
            };
            entry_Email.SetBinding(Entry.TextProperty, "EmailText");

            var emailFrame = new Frame
            {
                HasShadow = false,
                IsClippedToBounds = true,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                CornerRadius = 5,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = 40,
                    BackgroundColor = Statics.WelvetoEntryBGGray,
                    Children = { entry_Email }
                }
            };

            lbl_EmailError = new Label
            {
                IsVisible = false,
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                Margin = new Thickness(0, 10, 0, 10)
            };

            picker_CountryCode = new CustomPicker { IsEnabled = false };
            picker_CountryCode.SetBinding(CustomPicker.PickerSourceProperty, "CountryCodes");

            var countryCodeStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
                Children = { picker_CountryCode }
            };
            Grid.SetRow(countryCodeStack, 0);
            Grid.SetColumn(countryCodeStack, 0);

            entry_MobilePhone = new BorderlessEntry
            {
                IsEnabled = false,
                FontSize = 14,
                Margin = new Thickness(10, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Statics.WelvetoFontGray
            };
            entry_MobilePhone.SetBinding(Entry.TextProperty, "MobilePhoneText");
            entry_MobilePhone.Behaviors.Add(new NumericValidationBehavior { CommaControl = false });

            frame_MobilePhone = new Frame
            {
                HasShadow = false,
                IsClippedToBounds = true,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                CornerRadius = 5,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = 40,
                    BackgroundColor = Statics.WelvetoEntryBGGray,
                    Children = { entry_MobilePhone }
                }
            };

            var mobilePhoneStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                Children = { frame_MobilePhone }
            };
            Grid.SetRow(mobilePhoneStack, 0);
            Grid.SetColumn(mobilePhoneStack, 1);

            var phoneGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(120) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            phoneGrid.Children.Add(countryCodeStack);
            phoneGrid.Children.Add(mobilePhoneStack);

            lbl_MobilePhoneError = new Label
            {
                Text = "Bu alanı doldurmalısın.",
                IsVisible = false,
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                Margin = new Thickness(0, 10, 0, 10)
            };

            // City and district
            picker_City = new CustomPicker { IsEnabled = false };
            picker_City.SetBinding(CustomPicker.PickerSourceProperty, "Cities");

            lbl_CityError = new Label
            {
                Text = "Bu alanı doldurmalısın.",
                IsVisible = false,
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                Margin = new Thickness(0, 10, 0, 10)
            };

            var cityStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 5, 0),
                Children =
                {
                    new Label
                    {
                        Text = Translate("City"),
                        TextColor = Statics.WelvetoFontGray,
                        FontSize = 14,
                        Margin = new Thickness(0, 10, 0, 10)
                    },
                    picker_City,
                    lbl_CityError
                }
            };
            Grid.SetRow(cityStack, 0);
            Grid.SetColumn(cityStack, 0);

            picker_District = new CustomPicker { IsEnabled = false };

            lbl_DistrictError = new Label
            {
                Text = "Bu alanı doldurmalısın.",
                IsVisible = false,
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                Margin = new Thickness(0, 10, 0, 10)
            };

            var districtStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5, 0, 0, 0),
                Children =
                {
                    new Label
                    {
                        Text = Translate("District"),
                        TextColor = Statics.WelvetoFontGray,
                        FontSize = 14,
                        Margin = new Thickness(0, 10, 0, 10)
                    },
                    picker_District,
                    lbl_DistrictError
                }
            };
            Grid.SetRow(districtStack, 0);
            Grid.SetColumn(districtStack, 1);

            var addressGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                }
            };
            addressGrid.Children.Add(cityStack);
            addressGrid.Children.Add(districtStack);

            // Profile image
            stack_ProfilePhoto = new StackLayout
            {
                Spacing = 0,
                IsVisible = false,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };

            var uploadProfileImageLabel = new Label
            {
                Text = Translate("UploadProfileImage"),
                TextColor = Statics.WelvetoFontGray,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(uploadProfileImageLabel, 0);
            Grid.SetColumn(uploadProfileImageLabel, 0);

            var uploadProfileImageIcon = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 20,
                HeightRequest = 20,
                Source = "ic_add.svg"
            };
            Grid.SetRow(uploadProfileImageIcon, 0);
            Grid.SetColumn(uploadProfileImageIcon, 1);

            stack_UploadProfileImage = new StackLayout
            {
                HeightRequest = 35,
                Padding = new Thickness(10, 5),
                Margin = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Statics.WelvetoLookupBackgroundGray,
                Children = { uploadProfileImageLabel, uploadProfileImageIcon }
            };

            frame_UploadProfileImage = new Frame
            {
                IsVisible = false,
                HasShadow = false,
                IsClippedToBounds = true,
                CornerRadius = 5,
                Padding = new Thickness(0),
                Content = stack_UploadProfileImage
            };

            Label_UploadedPicture = new Label
            {
                Margin = new Thickness(0, 5, 0, 0),
                IsVisible = false,
                TextColor = Statics.WelvetoFontGray,
                FontSize = 12
            };

            // CV document
            stack_Document = new StackLayout
            {
                Spacing = 0,
                IsVisible = false,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };

            stack_UploadCVDocument = new StackLayout
            {
                HeightRequest = 35,
                Padding = new Thickness(10, 5),
                Margin = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Statics.WelvetoLookupBackgroundGray,
                Children =
                {
                    new Label
                    {
                        Text = Translate("UploadCVDocument"),
                        TextColor = Statics.WelvetoFontGray,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand
                    },
                    new SvgCachedImage
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.End,
                        WidthRequest = 20,
                        HeightRequest = 20,
                        Source = "ic_add.svg"
                    }
                }
            };

            frame_UploadCVDocument = new Frame
            {
                IsVisible = false,
                HasShadow = false,
                IsClippedToBounds = true,
                CornerRadius = 5,
                Padding = new Thickness(0),
                Content = stack_UploadCVDocument
            };

            // Military status
            stack_MilitaryStatusInner = new StackLayout
            {
                IsVisible = false,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Spacing = 0
            };

            frame_UpdateMilitaryStatus = new Frame
            {
                IsVisible = false,
                HasShadow = false,
                IsClippedToBounds = true,
                CornerRadius = 5,
                Padding = new Thickness(0),
                Content = new StackLayout
                {
                    HeightRequest = 35,
                    Padding = new Thickness(10, 5),
                    Margin = new Thickness(0),
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Statics.WelvetoLookupBackgroundGray,
                    Children =
                    {
                        new Label
                        {
                            Text = Translate("MilitaryStatus"),
                            TextColor = Statics.WelvetoFontGray,
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.StartAndExpand
                        },
                        new SvgCachedImage
                        {
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.End,
                            WidthRequest = 20,
                            HeightRequest = 20,
                            Source = "ic_add.svg"
                        }
                    }
                }
            };

            stack_MilitaryStatus = new StackLayout
            {
                Children = { stack_MilitaryStatusInner, frame_UpdateMilitaryStatus }
            };

            // Disability information
            flex_SelectedDisabledItems = new FlexLayout { Wrap = FlexWrap.Wrap };

            var selectedDisabledItemsStack = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 10),
                Padding = new Thickness(0),
                Children = { flex_SelectedDisabledItems }
            };

            stack_AddAddDisable = new StackLayout
            {
                HeightRequest = 35,
                Padding = new Thickness(10, 5),
                Margin = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Statics.WelvetoLookupBackgroundGray,
                Children =
                {
                    new Label
                    {
                        Text = "Engelilik Sebebi Ekle",
                        TextColor = Statics.WelvetoFontGray,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand
                    },
                    new SvgCachedImage
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.End,
                        WidthRequest = 20,
                        HeightRequest = 20,
                        Source = "ic_add.svg"
                    }
                }
            };

            frame_AddDisabled = new Frame
            {
                IsVisible = false,
                HasShadow = false,
                IsClippedToBounds = true,
                CornerRadius = 5,
                Padding = new Thickness(0),
                Content = stack_AddAddDisable
            };

            lbl_AddDisabledError = new Label
            {
                IsVisible = false,
                Text = "Bu alanı doldurmalısın.",
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                Margin = new Thickness(0, 10, 0, 10)
            };

            control_HandicappedPercent = new BorderlessEntry
            {
                Keyboard = Keyboard.Numeric,
                IsEnabled = false,
                FontSize = 14,
                Margin = new Thickness(10, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Statics.WelvetoFontGray
            };
            control_HandicappedPercent.SetBinding(Entry.TextProperty, "HandicappedPercent");
            control_HandicappedPercent.TextChanged += Handle_TextChanged;
            control_HandicappedPercent.Behaviors.Add(new NumericValidationBehavior { CommaControl = true });
            control_HandicappedPercent.Behaviors.Add(new EntryMaxValueValidationBehavior { MaxValue = 100 });

            frame_AddHandicappedPercentage = new Frame
            {
                HasShadow = false,
                IsClippedToBounds = true,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                CornerRadius = 5,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = 40,
                    BackgroundColor = Statics.WelvetoEntryBGGray,
                    Children = { control_HandicappedPercent }
                }
            };
            Grid.SetRow(frame_AddHandicappedPercentage, 0);
            Grid.SetColumn(frame_AddHandicappedPercentage, 0);

            var handicappedPercentGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            handicappedPercentGrid.Children.Add(frame_AddHandicappedPercentage);

            lbl_HandicappedPercentError = new Label
            {
                IsVisible = false,
                Text = "Bu alanı doldurmalısın.",
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                Margin = new Thickness(0, 10, 0, 10)
            };

            var handicappedPercentStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5, 0, 0, 20),
                Children =
                {
                    new Label
                    {
                        Text = "Engellilik Yüzdesi",
                        TextColor = Statics.WelvetoFontGray,
                        FontSize = 14,
                        Margin = new Thickness(0, 10, 0, 10)
                    },
                    handicappedPercentGrid,
                    lbl_HandicappedPercentError
                }
            };
            Grid.SetRow(handicappedPercentStack, 0);
            Grid.SetColumn(handicappedPercentStack, 1);

            stack_DisabledInformation = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Spacing = 0,
                IsVisible = false,
                Children =
                {
                    new Label
                    {
                        Text = "Engellilik Sebebi",
                        FontSize = 14,
                        TextColor = Statics.WelvetoFontGray,
                        Margin = new Thickness(0, 15, 0, 0)
                    },
                    selectedDisabledItemsStack,
                    frame_AddDisabled,
                    lbl_AddDisabledError,
                    handicappedPercentStack
                }
            };

            stack_OtherInformation = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                IsVisible = false,
                Children =
                {
                    new BoxView
                    {
                        HeightRequest = 1,
                        Margin = new Thickness(0, 20, 0, 0),
                        BackgroundColor = Statics.WelvetoFontGray
                    },
                    new Label
                    {
                        Text = Translate("OtherInfos"),
                        FontSize = 16,
                        TextColor = Statics.WelvetoFontGray,
                        Margin = new Thickness(0, 15, 0, 15)
                    },
                    stack_MilitaryStatus,
                    stack_DisabledInformation
                }
            };

            var contentStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Padding = new Thickness(20, 40, 20, 10),
                Children =
                {
                    new BoxView
                    {
                        HeightRequest = 1,
                        BackgroundColor = Statics.WelvetoFontGray
                    },
                    new Label
                    {
                        Text = Translate("ContactInfos"),
                        FontSize = 16,
                        TextColor = Statics.WelvetoFontGray,
                        Margin = new Thickness(0, 15, 0, 15)
                    },
                    new Label
                    {
                        Text = Translate("Email"),
                        TextColor = Statics.WelvetoFontGray,
                        FontSize = 14,
                        Margin = new Thickness(0, 10, 0, 10)
                    },
                    emailFrame,
                    lbl_EmailError,
                    new Label
                    {
                        Text = Translate("CellPhone"),
                        TextColor = Statics.WelvetoFontGray,
                        FontSize = 14,
                        Margin = new Thickness(0, 10, 0, 10)
                    },
                    phoneGrid,
                    lbl_MobilePhoneError,
                    addressGrid,
                    new BoxView
                    {
                        HeightRequest = 1,
                        Margin = new Thickness(0, 20, 0, 0),
                        BackgroundColor = Statics.WelvetoFontGray
                    },
                    new Label
                    {
                        Text = Translate("ProfileImage"),
                        FontSize = 16,
                        TextColor = Statics.WelvetoFontGray,
                        Margin = new Thickness(0, 15, 0, 15)
                    },
                    stack_ProfilePhoto,
                    frame_UploadProfileImage,
                    Label_UploadedPicture,
                    new BoxView
                    {
                        HeightRequest = 1,
                        Margin = new Thickness(0, 20, 0, 0),
                        BackgroundColor = Statics.WelvetoFontGray
                    },
                    new Label
                    {
                        Text = Translate("CVDocument"),
                        FontSize = 16,
                        TextColor = Statics.WelvetoFontGray,
                        Margin = new Thickness(0, 15, 0, 15)
                    },
                    stack_Document,
                    frame_UploadCVDocument,
                    stack_OtherInformation
                }
            };

            stack_Container = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Children = { contentStack }
            };

            Content = stack_Container;
        }
    }
}
