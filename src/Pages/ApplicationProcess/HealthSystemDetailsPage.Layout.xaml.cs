/*
 * Builds the page in code: a header with a close icon above a scrolling body of bulleted sections
 * and a grey footer.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace ApplicantApp.Pages.ApplicationProcess
{
    public partial class HealthSystemDetailsPage : ContentPage
    {
        private StackLayout stack_TopBack;
        private StackLayout stack_ToolItems;
        private ScrollView scroll_Container;
        private StackLayout stack_PageContainer;
        private Label lbl_OpenCorporationList;
        private Label lbl_OpenAksandik;

        /// <summary>
        /// Six views get StyleIds and are stored in the fields before Content is set.
        /// </summary>
        private void InitializeComponent()
        {
            var textColor = new Color(0, 0, 0, 0.8);
            var titleColor = new Color(0, 0, 0, 0.6);
            var linkColor = Color.FromHex("#EE3124");
            var imageSourceConverter = new FFImageLoading.Forms.ImageSourceConverter();

            Grid CreateBulletRow(Label text, Thickness margin)
            {
                var bullet = new SvgCachedImage
                {
                    Margin = new Thickness(0),
                    Source = (ImageSource)imageSourceConverter.ConvertFromInvariantString("ak_bullet.svg"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 20,
                    HeightRequest = 20
                };
                text.VerticalTextAlignment = TextAlignment.Start;
                text.FontSize = 16;

                var row = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Padding = new Thickness(0),
                    Margin = margin,
                    RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(40) },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                row.Children.Add(bullet, 0, 0);
                row.Children.Add(text, 1, 0);
                return row;
            }

            Label CreateTitle(string text, Thickness margin) =>
                new Label { Margin = margin, FontSize = 16, TextColor = titleColor, Text = text };

            Label CreateText(string text) =>
                new Label { TextColor = textColor, Text = text };

            var firstRowMargin = new Thickness(0, 20);
            var rowMargin = new Thickness(0, 0, 0, 20);
            var sectionTitleMargin = new Thickness(0, 30, 0, 20);

            // Header
            var closeImage = new SvgCachedImage
            {
                Source = (ImageSource)imageSourceConverter.ConvertFromInvariantString("ic_close.svg"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 20,
                HeightRequest = 20
            };
            var topBackStack = new StackLayout { Spacing = 0, Children = { closeImage } };
            var titleLabel = new Label
            {
                Text = "Sağlık Sistemi Detayları",
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = textColor,
                FontSize = 16
            };
            var toolItemsStack = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            var headerGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0, 15),
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 15, 0, 0) : new Thickness(0),
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(60) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(80) }
                }
            };
            headerGrid.Children.Add(topBackStack, 0, 0);
            headerGrid.Children.Add(titleLabel, 1, 0);
            headerGrid.Children.Add(toolItemsStack, 2, 0);
            var headerStack = new StackLayout
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                Children = { headerGrid }
            };

            // Information
            var corporationListLabel = new Label
            {
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { TextColor = textColor, Text = "Garvodor’ın anlaşmalı olduğu A+ hastaneler, görüntüleme merkezleri ve laboratuvarlardan çok düşük katılım payı ödeyerek hem ayakta, hem yatılı tedavi hizmeti alabilirsin. Anlaşmalı kurum listesine " },
                        new Span { TextColor = linkColor, Text = "buradan " },
                        new Span { TextColor = textColor, Text = "ulaşabilirsin. " }
                    }
                }
            };

            var infoStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(20),
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    CreateTitle("Garvodor Nedir?", new Thickness(0, 0, 0, 20)),
                    CreateBulletRow(CreateText("Garvodor, Welveto’ın çalışanları için kurduğu bir sosyal güvenlik kuruluşudur."), firstRowMargin),
                    CreateBulletRow(CreateText("Brüt maaşından SGK’dan az olmamak üzere Vakıf Senedi’nde belirtilen oranlarda sigorta primi kesilir."), rowMargin),
                    CreateBulletRow(CreateText("Garvodor’ın sağlık yardımlarından faydalanabilmek için en az 30 gün prim ödenmiş olması gerekmektedir."), rowMargin),
                    CreateTitle("Garvodor Kapsamına Neler Dahil?", sectionTitleMargin),
                    CreateBulletRow(CreateText("Garvodor diş tedavilerini kapsamanın yanı sıra doğum yardımları, tüp bebek tedavisi, kanser, organ nakli gibi kritik sorunlarda da sağlığını güvence altına alır. Ayrıca, engelli çocuklara yönelik rehabilitasyon yardımı gibi sosyal haklar da Garvodor kapsamındadır."), firstRowMargin),
                    CreateBulletRow(CreateText("Garvodor’ta özel sağlık sigortalarından farklı olarak poliçe kesilmeden önceki tedaviler için istisna uygulanmaz."), rowMargin),
                    CreateTitle("Garvodor’tan Ailenin Hangi Üyeleri Faydalanabiliyor?", sectionTitleMargin),
                    CreateBulletRow(CreateText("Sosyal güvenlik kuruluşlarına tabi olarak çalışmayan, bu kurumlardan gelir veya maaş almayan eş."), firstRowMargin),
                    CreateBulletRow(CreateText("18 yaşını, orta öğrenimde ise 20 yaşını, yüksek öğrenimde ise 25 yaşını doldurmamış ve herhangi bir sosyal güvenlik kurumuna tabi olarak çalışmayan çocuklar."), rowMargin),
                    CreateBulletRow(CreateText("18 yaşını doldurmuş olmakla birlikte çalışamayacak durumdaki malul erkek çocukları."), rowMargin),
                    CreateBulletRow(CreateText("Yaşlarına bakılmaksızın, evli olmayan ve sosyal güvenlik kuruluşlarına tabi olarak çalışmayan, buralardan geliri bulunmayan kız çocukları."), rowMargin),
                    CreateBulletRow(CreateText("Sosyal güvenlik kuruluşlarından geliri bulunmayan, herhangi bir sağlık güvencesi olmayan, sahip olduğu tüm gelirleri asgari ücretin net tutarından az olan anne ve baba."), rowMargin),
                    CreateTitle("Garvodor Sağlığını Nasıl Koruyor?", sectionTitleMargin),
                    CreateBulletRow(CreateText("İstanbul, Adana ve İzmir’deki Garvodor’ın sağlık merkezlerinde yer alan belirli branşlardaki doktorlardan ücretsiz hizmet alarak, tam donanımlı laboratuvarlarda tahlillerini yaptırabilirsin."), firstRowMargin),
                    CreateBulletRow(CreateText("Sağlık merkezlerinde randevuların dolu olması, acil bir durum yaşanması, doktorun izinli olması gibi durumlarda ve diğer branşlar için sevk uygulaması bulunmaktadır."), rowMargin),
                    CreateBulletRow(corporationListLabel, rowMargin)
                }
            };
            var whiteStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Children = { infoStack }
            };

            // Footer
            var moreInfoLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(20),
                FontSize = 14,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { TextColor = textColor, Text = "Garvodor’la ilgili daha fazla bilgi almak istersen, " },
                        new Span { TextColor = linkColor, Text = "www.ralnemex.example " },
                        new Span { TextColor = textColor, Text = "’u ziyaret edebilirsin. " }
                    }
                }
            };
            var footerStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#F5F5F5"),
                Spacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Children = { moreInfoLabel }
            };

            var pageContainerStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { whiteStack, footerStack }
            };
            var containerScroll = new ScrollView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Content = pageContainerStack
            };

            var rootStack = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                Children = { headerStack, containerScroll }
            };

            topBackStack.StyleId = "stack_TopBack";
            toolItemsStack.StyleId = "stack_ToolItems";
            containerScroll.StyleId = "scroll_Container";
            pageContainerStack.StyleId = "stack_PageContainer";
            corporationListLabel.StyleId = "lbl_OpenCorporationList";
            moreInfoLabel.StyleId = "lbl_OpenAksandik";

            stack_TopBack = topBackStack;
            stack_ToolItems = toolItemsStack;
            scroll_Container = containerScroll;
            stack_PageContainer = pageContainerStack;
            lbl_OpenCorporationList = corporationListLabel;
            lbl_OpenAksandik = moreInfoLabel;

            Content = rootStack;
        }
    }
}
