/*
 * Shows a popup listing the documents an applicant must supply, followed by a fixed section of
 * extra instructions. The constructor stores the list, builds the XAML controls, wires a tap on
 * the top bar to close the popup, and then calls FillDocument. FillDocument orders the items and
 * groups them by title. For each group it adds a heading and a two-column grid, and
 * GenerateDocuments adds one bulleted row per item. The closing section uses CreateCustomLabel,
 * which builds the same kind of bullet row but with a caller-supplied row index.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using FFImageLoading.Svg.Forms;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess {
    public partial class AllDocumentsDescriptionPage : global::Rg.Plugins.Popup.Pages.PopupPage {
        /// <summary>
        /// Backing field for the documents property; the page only reads it while building its
        /// layout.
        /// </summary>
        List<ApplicantApp.Services.ApiModels.Timeline.Evaluation.EvaluationRequiredDocumentItemModel> documentList;

        public AllDocumentsDescriptionPage (List<ApplicantApp.Services.ApiModels.Timeline.Evaluation.EvaluationRequiredDocumentItemModel> _documents){
            // Assigned before InitializeComponent; FillDocument reads it only after the XAML
            // controls exist.
            documents = _documents;
            InitializeComponent ();
            TapGestureRecognizer taProgress_TapGestureRecognizer = new TapGestureRecognizer ();
// Any tap on the top bar closes this popup with animation.
taProgress_TapGestureRecognizer.Tapped += delegate { Navigation.PopPopupAsync(true); };
stack_TopBack.GestureRecognizers.Add (taProgress_TapGestureRecognizer);
            // Must run after InitializeComponent, because it adds children to sl_document, which
            // InitializeComponent creates.
            FillDocument();
        }

        void FillDocument()
        {
            // A null or empty list skips the grouped section, but the fixed heading and its three
            // rows below are still added.
            if (documents != null && documents.Any())
            {
                // Items are sorted by Order before grouping, and GroupBy keeps keys in order of
                // first appearance. For example, items with Order 1 (title A), 2 (B) and 3 (A)
                // give group A with items 1 and 3, then group B with item 2.
                foreach (var docGrouped in documents.OrderBy(x => x.Order).GroupBy(x => x.Title))
                {
                    Label _labelTitle = new Label
                    {
                        Text = docGrouped.Key,
                        Margin = new Thickness(0, 15, 0, 10),
                        FontSize = 17,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = Color.FromHex("#cc000000")
                    };

                    sl_document.Children.Add(_labelTitle);
                    // The row counter restarts for each group, because each title gets its own
                    // grid.
                    var row = 0;
                    // Column 0 is Auto width and holds the bullet image; column 1 is Star width
                    // and takes the rest of the width for the text.
                    Grid gridLineCustom = new Grid { RowSpacing = 10, ColumnSpacing = 0, Margin = new Thickness(0, 0, 0, 20) };
                    gridLineCustom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    gridLineCustom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                    foreach (var doc in docGrouped.OrderBy(x => x.Order).Where(x => x.Title == docGrouped.Key))
                    {
                        // The row counter is passed by ref so that GenerateDocuments can place
                        // each item on the next row and advance the count.
                        GenerateDocuments(doc, ref row, ref gridLineCustom);
                    }
                    // The grid is attached only if at least one row was generated for this title.
                    if (row > 0)
                        sl_document.Children.Add(gridLineCustom);
                }
            }

            Label _labelCustomTitle = new Label
            {
                Text = "İşe Başladığın Gün",
                Margin = new Thickness(0, 15, 0, 10),
                FontSize = 17,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#cc000000")
            };
            sl_document.Children.Add(_labelCustomTitle);

            // This grid uses the same two-column layout as the per-title grids and is always
            // added, whatever the document list holds.
            Grid gridCustom = new Grid { RowSpacing = 10, ColumnSpacing = 0, Margin = new Thickness(0, 0, 0, 20) };
            gridCustom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridCustom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Rows are fixed at 0, 1 and 2. Each call adds its own RowDefinition, so the indices
            // match the order of the calls.
            CreateCustomLabel("Aile Durum Bildirim Formu’nu; Banka portalından (360 Her Yönüyle İK Portalı/Bilgilerim/Kişisel Bilgilerim/Aile Bilgileri menü adımlarından) 1. Derece aile fertlerini girerek oluşturmanı, çıktısını alıp imzalamanı,", 0, ref gridCustom);
            CreateCustomLabel("Welveto Bilgi İşlem Güvenlik Prensipleri Formu’nu yine Banka portalından (360 Her Yönüyle İK Portalı/Bilgilerim/Kişisel Bilgilerim/Özlük Belgelerim menü adımlarından) çıktısını alarak doldurmanı ve imzalamanı bu iki evrağı 360 Her Yönüyle İK Portalı / Bilgilerim / Kişisel Bilgilerim / Özlük Belgelerim alanına yüklemeni ve asıllarını İK Yönetimi Bölümü / İK Çalışma İlişkileri Ekibi’ne göndermeni bekliyoruz.", 1, ref gridCustom);
            CreateCustomLabel("Ayrıca, 360 Her Yönüyle İK Portalı/Bilgilerim/Kişisel Bilgilerim/Ortak ve/veya YK Üyesi/GM olunan Firma Bilgisi alanında kendin ve varsa eş ve çocuk ile ilgili bilgileri girmelisin.", 2, ref gridCustom);
            sl_document.Children.Add(gridCustom);
        }

        /// <summary>
        /// Builds one bullet-and-text row at the given row index. Unlike GenerateDocuments, it does
        /// not advance any counter.
        /// </summary>
        void CreateCustomLabel(string text, int row, ref Grid gridCustom)
        {
            Label _labelCutome = new Label
            {
                TextColor = Color.FromHex("#cc000000"),
                Text = text,
                FontSize = 16
            };

            // With an Auto height, the row grows to fit the wrapped paragraph text.
            RowDefinition _rowITem = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };

            Grid.SetColumn(_labelCutome, 1);
            Grid.SetRow(_labelCutome, row);



            SvgCachedImage svgImageCustom = new SvgCachedImage
            {
                Source = "ak_bullet.svg",
                Margin = new Thickness(10, 0),
                WidthRequest = 15,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };

            Grid.SetColumn(svgImageCustom, 0);
            Grid.SetRow(svgImageCustom, row);
            gridCustom.RowDefinitions.Add(_rowITem);
            gridCustom.Children.Add(svgImageCustom);
            gridCustom.Children.Add(_labelCutome);
        }

        /// <summary>
        /// Appends one row to grid at the current row index and then increments row. The label
        /// shows Value, then a colon, then Description.
        /// </summary>
        void GenerateDocuments(ApplicantApp.Services.ApiModels.Timeline.Evaluation.EvaluationRequiredDocumentItemModel requiredDocument, ref int row, ref Grid grid)
        {
            Label _labelCutome = new Label
            {
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = requiredDocument.Value + ":" },
                        new Span { Text = " " + requiredDocument.Description }
                    }
                },
                TextColor = Color.FromHex("#cc000000"),
                FontSize = 16
            };
            RowDefinition _rowITem = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };

            Grid.SetColumn(_labelCutome, 1);
            Grid.SetRow(_labelCutome, row);



            SvgCachedImage svgImageCustom = new SvgCachedImage
            {
                Source = "ak_bullet.svg",
                Margin = new Thickness(10, 0),
                WidthRequest = 15,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };

            Grid.SetColumn(svgImageCustom, 0);
            Grid.SetRow(svgImageCustom, row);
            grid.RowDefinitions.Add(_rowITem);
            grid.Children.Add(svgImageCustom);
            grid.Children.Add(_labelCutome);
            // After this increment, row holds both the next free row index and the number of rows
            // added so far.
            row++;
        }

        List<ApplicantApp.Services.ApiModels.Timeline.Evaluation.EvaluationRequiredDocumentItemModel> documents
        {
            get { return documentList; }
            set
            {
                // List does not override Equals, so this is a reference check: assigning the same
                // list instance raises no change notification.
                if (object.Equals(documents, value))
                    return;

                documentList = value;
                OnPropertyChanged("documents");
            }
        }
    }
}
