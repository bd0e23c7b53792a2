/*
 * Builds the evaluation form's controls in code and stacks them vertically, keeping inputs, lists
 * and hidden error labels in fields.
 */
using ApplicantApp.Constants;
using ApplicantApp.Controls;
using ApplicantApp.FormControls;
using ApplicantApp.Helpers;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    public partial class EvaluationPartialView : ContentView
    {
        /// <summary>
        /// Only the address entry is data-bound, to "Address"; the spouse section and every entry
        /// list start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            BoxView boxView = new BoxView()
            {
                HeightRequest = 1,
                BackgroundColor = Statics.WelvetoFontGray,
            };
            Label lbl_RequiredDocumentsTitle = new Label()
            {
                TextColor = Statics.WelvetoFontGray,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                Text = "RequiredDocuments".Translate(),
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0,15,0,20),
            };
            lbl_DocumentExplanation = new Label()
            {
                TextColor = Statics.WelvetoFontGray,
                FontSize = 14,
                Margin = new Thickness(0,10,0,20),
            };
            stack_RequiredDocuments = new StackLayout()
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };

            BoxView boxView2 = new BoxView()
            {
                HeightRequest = 1,
                BackgroundColor = Statics.WelvetoFontGray
            };
            Label lbl_PersonnalInformationTitle = new Label()
            {
                TextColor = Statics.WelvetoFontGray,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                Text = "PersonnalInformation".Translate(),
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 15, 0, 30),
            };


            Label lbl_NameUsedTitle = new Label()
            {
                TextColor = Statics.WelvetoFontGray,
                FontSize = 14,
                Text = "NameUsed".Translate(),
                Margin = new Thickness(0, 10, 0, 10),
            };
            picker_NamedUser = new CustomPicker()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            lbl_NameUsedError = new Label()
            {
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                IsVisible = false,
                Margin = new Thickness(0, 10, 0, 10),
            };
            Label lbl_SurNameUsedTitle = new Label()
            {
                TextColor = Statics.WelvetoFontGray,
                FontSize = 14,
                Text = "SurnameUsed".Translate(),
                Margin = new Thickness(0, 10, 0, 10),
            };
            picker_SurNamedUser = new CustomPicker()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            lbl_SurNameUsedError = new Label()
            {
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                IsVisible = false,
                Margin = new Thickness(0, 10, 0, 10),
            };
            Label lbl_AddressTitle = new Label()
            {
                TextColor = Statics.WelvetoFontGray,
                FontSize = 14,
                Text = "Address".Translate(),
                Margin = new Thickness(0, 10, 0, 10),
            };
            entry_Address = new BorderlessEntry()
            {
                FontSize = 14,
                Margin = new Thickness(10, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Statics.WelvetoFontGray,
                MaxLength = 150
            };
            entry_Address.SetBinding(Entry.TextProperty, "Address");
            frame_Address = new Frame()
            {
                CornerRadius = 5,
                HasShadow = false,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                IsClippedToBounds = true,
                Content = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Statics.WelvetoEntryBGGray,
                    HeightRequest = 40,
                    Children =
                    {
                        entry_Address
                    }
                }
            };
            lbl_AddressError = new Label()
            {
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                IsVisible = false,
                Text = "Bu alanı doldurmalısın.",
                Margin = new Thickness(0, 10, 0, 10),
            };

            BoxView boxView3 = new BoxView()
            {
                HeightRequest = 1,
                BackgroundColor = Statics.WelvetoFontGray,
                Margin = new Thickness(0, 15, 0, 0)
            };
            Label lbl_AdditionalInformationTitle = new Label()
            {
                TextColor = Statics.WelvetoFontGray,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                Text = "AdditionalInformation".Translate(),
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 15, 0, 30),
            };


            //Okullar
            Label lbl_HighSchoolInformationTitle = new Label()
            {
                TextColor = Statics.WelvetoFontGray,
                FontSize = 14,
                Text = "HighSchoolInformation".Translate(),
                Margin = new Thickness(0, 10, 0, 10)
            };
            stack_Educations = new StackLayout()
            {
                IsVisible = false,
                Padding = new Thickness(0),
                Spacing = 0
            };
            Label lbl_AddHighSchoolInformationText = new Label()
            {
                Text = "AddHighSchoolInformation".Translate(),
                TextColor = Statics.WelvetoFontGray,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            SvgCachedImage img_AddHighSchoolInformation = new SvgCachedImage()
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "ic_add.svg",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
            };
            stack_AddNewEducation = new StackLayout()
            {
                HeightRequest = 35,
                Padding = new Thickness(10,5),
                Margin = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Statics.WelvetoLookupBackgroundGray,
                Children =
                {
                    lbl_AddHighSchoolInformationText,
                    img_AddHighSchoolInformation
                }
            };
            frame_AddNewEducation = new Frame()
            {
                CornerRadius = 5,
                HasShadow = false,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                Content = stack_AddNewEducation
            };
            stack_AddHighSchoolInformation = new StackLayout()
            {
                Children =
                {
                    lbl_HighSchoolInformationTitle,
                    stack_Educations,
                    frame_AddNewEducation
                }
            };
            lbl_SchoolError = new Label()
            {
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                IsVisible = false,
                Margin = new Thickness(0, 10, 0, 10)
            };

            //Acil durumlarda aranacak kişi
            Label lbl_EmergencyContactTitle = new Label()
            {
                TextColor = Statics.WelvetoFontGray,
                FontSize = 14,
                Text = "EmergencyContactInformation".Translate(),
                Margin = new Thickness(0, 15, 0, 10)
            };
            stack_EmergencyContact = new StackLayout()
            {
                IsVisible = false,
                Padding = new Thickness(0),
                Spacing = 0
            };
            Label lbl_AddEmergencyContactText = new Label()
            {
                Text = "AddPerson".Translate(),
                TextColor = Statics.WelvetoFontGray,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            SvgCachedImage img_AddEmergencyContact = new SvgCachedImage()
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "ic_add.svg",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
            };
            stack_AddNewEmergencyContact = new StackLayout()
            {
                HeightRequest = 35,
                Padding = new Thickness(10, 5),
                Margin = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Statics.WelvetoLookupBackgroundGray,
                Children =
                {
                    lbl_AddEmergencyContactText,
                    img_AddEmergencyContact
                }
            };
            frame_AddNewEmergencyContact = new Frame()
            {
                CornerRadius = 5,
                HasShadow = false,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                Content = stack_AddNewEmergencyContact
            };
            stack_AddEmergencyContact = new StackLayout()
            {
                Children =
                {
                    lbl_EmergencyContactTitle,
                    stack_EmergencyContact,
                    frame_AddNewEmergencyContact
                }
            };

            lbl_EmergencyContactError = new Label()
            {
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                IsVisible = false,
                Margin = new Thickness(0, 10, 0, 10)
            };

            //Başvuru kişisinin çalıştığı firma bilgileri şirkette acil durumlarda aranacak kişi
            Label lbl_CompanyContactTitle = new Label()
            {
                TextColor = Statics.WelvetoFontGray,
                FontSize = 14,
                Text = "CompanyContactInformation".Translate(),
                Margin = new Thickness(0, 15, 0, 10)
            };
            stack_CompanyContacts = new StackLayout()
            {
                IsVisible = false,
                Padding = new Thickness(0),
                Spacing = 0
            };
            Label lbl_AddCompanyContactText = new Label()
            {
                Text = "AddPerson".Translate(),
                TextColor = Statics.WelvetoFontGray,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            SvgCachedImage img_AddCompanyContact = new SvgCachedImage()
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "ic_add.svg",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
            };
            stack_AddNewCompanyContact = new StackLayout()
            {
                HeightRequest = 35,
                Padding = new Thickness(10, 5),
                Margin = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Statics.WelvetoLookupBackgroundGray,
                Children =
                {
                    lbl_AddCompanyContactText,
                    img_AddCompanyContact
                }
            };
            frame_AddNewCompanyContact = new Frame()
            {
                CornerRadius = 5,
                HasShadow = false,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                Content = stack_AddNewCompanyContact
            };
            stack_AddCompanyContact = new StackLayout()
            {
                Children =
                {
                    lbl_CompanyContactTitle,
                    stack_CompanyContacts,
                    frame_AddNewCompanyContact
                }
            };


            //Eş bilgleri
            Label lbl_SpouseTitle = new Label()
            {
                TextColor = Statics.WelvetoFontGray,
                FontSize = 14,
                Text = "SpouseInformation".Translate(),
                Margin = new Thickness(0, 15, 0, 10)
            };
            stack_Spouse = new StackLayout()
            {
                IsVisible = false,
                Padding = new Thickness(0),
                Spacing = 0
            };
            Label lbl_AddSpouseText = new Label()
            {
                Text = "Add".Translate(),
                TextColor = Statics.WelvetoFontGray,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            SvgCachedImage img_AddSpouse = new SvgCachedImage()
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "ic_add.svg",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
            };
            stack_AddNewSpouse = new StackLayout()
            {
                HeightRequest = 35,
                Padding = new Thickness(10, 5),
                Margin = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Statics.WelvetoLookupBackgroundGray,
                Children =
                {
                    lbl_AddSpouseText,
                    img_AddSpouse
                }
            };
            frame_AddNewSpouse = new Frame()
            {
                CornerRadius = 5,
                HasShadow = false,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                Content = stack_AddNewSpouse
            };
            stack_AddSpouse = new StackLayout()
            {
                IsVisible = false,
                Children =
                {
                    lbl_SpouseTitle,
                    stack_Spouse,
                    frame_AddNewSpouse
                }
            };
            lbl_SpouseError = new Label()
            {
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                IsVisible = false,
                Margin = new Thickness(0, 10, 0, 10)
            };


            //Diğer kişisel bilgiler
            Label lbl_OtherPersonalTitle = new Label()
            {
                TextColor = Statics.WelvetoFontGray,
                FontSize = 14,
                Text = "OtherPersonalInformation".Translate(),
                Margin = new Thickness(0, 15, 0, 10)
            };
            stack_OtherPersonal = new StackLayout()
            {
                IsVisible = false,
                Padding = new Thickness(0),
                Spacing = 0
            };
            Label lbl_AddOtherPersonalText = new Label()
            {
                Text = "Add".Translate(),
                TextColor = Statics.WelvetoFontGray,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            SvgCachedImage img_AddOtherPersonal = new SvgCachedImage()
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "ic_add.svg",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
            };
            stack_AddNewOtherPersonal = new StackLayout()
            {
                HeightRequest = 35,
                Padding = new Thickness(10, 5),
                Margin = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Statics.WelvetoLookupBackgroundGray,
                Children =
                {
                    lbl_AddOtherPersonalText,
                    img_AddOtherPersonal
                }
            };
            frame_AddNewOtherPersonal = new Frame()
            {
                CornerRadius = 5,
                HasShadow = false,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                Content = stack_AddNewOtherPersonal
            };
            stack_AddOtherPersonnalInformation = new StackLayout()
            {
                Children =
                {
                    lbl_OtherPersonalTitle,
                    stack_OtherPersonal,
                    frame_AddNewOtherPersonal
                }
            };
            lbl_OtherPersonError = new Label()
            {
                TextColor = Statics.WelvetoRed,
                FontSize = 14,
                IsVisible = false,
                Margin = new Thickness(0, 10, 0, 10)
            };




            this.Content = new StackLayout() 
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = 
                {
                    boxView,
                    lbl_RequiredDocumentsTitle,
                    lbl_DocumentExplanation,
                    stack_RequiredDocuments,
                    boxView2,
                    lbl_PersonnalInformationTitle,
                    lbl_NameUsedTitle,
                    picker_NamedUser,
                    lbl_NameUsedError,
                    lbl_SurNameUsedTitle,
                    picker_SurNamedUser,
                    lbl_SurNameUsedError,
                    lbl_AddressTitle,
                    frame_Address,
                    lbl_AddressError,
                    boxView3,
                    lbl_AdditionalInformationTitle,
                    //Okul Bilgileri
                    stack_AddHighSchoolInformation,
                    lbl_SchoolError,

                    //Acil durumlarda aranacak kişi
                    stack_AddEmergencyContact,
                    lbl_EmergencyContactError,

                    //Şirketteki acil durumlarda aranacak kişi
                    stack_AddCompanyContact,
                    //Spouse Info
                    stack_AddSpouse,
                    lbl_SpouseError,
                    //Diğer kişisel bilgiler
                    stack_AddOtherPersonnalInformation,
                    lbl_OtherPersonError
                }
            };
        }
    }
}
