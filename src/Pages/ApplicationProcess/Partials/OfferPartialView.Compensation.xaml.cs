/*
 * Builds the compensation part of the job-offer view in code, reading the shared _viewModel (its
 * ApplicationJobOffer, DateOfPremium and LanguageJobCompensation) and writing into named XAML
 * elements. The premium box, the language-degree list and the benefits list are built by creating
 * Frames and Labels and adding them to stacks. The cash, language and performance-bonus sections
 * are mostly shown, hidden or given text according to nullable type codes on the offer. Amounts go
 * through PriceFormat, so _viewModel must hold loaded offer data before these methods run. The
 * three properties at the end store plain values and raise change notifications only when a value
 * actually changes.
 */
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using ApplicantApp.Services.ApiModels.Timeline;
using ApplicantApp.ViewModels.ApplicationProcess;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    public partial class OfferPartialView : ContentView
    {
        /// <summary>
        /// Rebuilds the premium grid from the period list: the periods are laid out two per
        /// horizontal row, each as a bordered frame showing a fixed date and the formatted amount.
        /// </summary>
        private void FillPremiumBox(Services.ApiModels.Job.GetBonusAmountResponseModel getBonusAmountResponseModel)
        {
            // Clearing before the null check means a null response leaves the box empty instead of
            // showing the previous offer's periods.
            stack_PremiumBox.Children.Clear();
            if (getBonusAmountResponseModel == null)
            {
                return;
            }

            // Number of two-item rows, rounded up so an odd last period still gets its own row.
            // For example, 3 periods give 3/2 = 1.5, so 2 rows (the second holding one frame); 4
            // periods give exactly 2.
            var userJobApplicationCount = Math.Ceiling((decimal)getBonusAmountResponseModel.PremiumByPeriodList.Count / 2);

            for (int i = 0; i < userJobApplicationCount; i++)
            {
                // Only the first row gets the 20-unit top and bottom margin, which separates the
                // grid from the content above; later rows sit flush against each other.
                StackLayout stackLayoutGroup = new StackLayout
                {
                    Padding = new Thickness(0),
                    Spacing = 0,
                    Margin = i == 0 ? new Thickness(0, 20) : 0,
                    Orientation = StackOrientation.Horizontal,
                };

                // Position of the frame within the current row (0 or 1), used below to choose
                // which side gets the 10-unit margin so the two frames in a row are 20 units
                // apart.
                int count = 0;

                foreach (var period in getBonusAmountResponseModel.PremiumByPeriodList.Skip(i * 2).Take(2))
                {
                    // The period's position in the whole list, not in the row, picks the date.
                    // Because it is found with Equals, two periods that compare equal both get the
                    // index of the first one.
                    int index = getBonusAmountResponseModel.PremiumByPeriodList
                        .FindIndex(x => x.Equals(period));

                    // Only indexes 0 to 3 are mapped below; any later period keeps this default
                    // DateTime, so its date label shows the default date.
                    DateTime currentOfferTimeline = new DateTime();
                    // Each index maps to a fixed month and day in the year of
                    // _viewModel.DateOfPremium: 0 gives 30 January, 1 gives 30 June, 2 gives 30
                    // September and 3 gives 30 December.
                    switch (index)
                    {
                        case 0:
                            currentOfferTimeline = new DateTime(_viewModel.DateOfPremium.Year, 1, 30);
                            break;
                        case 1:
                            currentOfferTimeline = new DateTime(_viewModel.DateOfPremium.Year, 6, 30);
                            break;
                        case 2:
                            currentOfferTimeline = new DateTime(_viewModel.DateOfPremium.Year, 9, 30);
                            break;
                        case 3:
                            currentOfferTimeline = new DateTime(_viewModel.DateOfPremium.Year, 12, 30);
                            break;
                    }

                    // Visible periods use the stronger #99 alpha for border and text, and the else
                    // branch builds the same frame in the fainter #33 alpha. The two branches
                    // differ only in colour.
                    if (period.IsVisible)
                    {
                        Frame frame = new Frame
                        {
                            Padding = new Thickness(0),
                            BorderColor = Color.FromHex("#99000000"),
                            HasShadow = false,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Margin = count == 0 ? new Thickness(0, 0, 10, 0) : new Thickness(10, 0, 0, 0),
                            Content = new StackLayout
                            {
                                Margin = 0,
                                Padding = 20,
                                Spacing = 0,
                                Children =
                                    {
                                        new Label
                                        {
                                            // ToShortDateString formats with the current culture,
                                            // so the day and month order follows the device
                                            // settings.
                                            Text = currentOfferTimeline.ToShortDateString(),
                                            TextColor = Color.FromHex("#99000000"),
                                            Margin = new Thickness(0, 0, 0, 10),
                                            FontSize = 14,
                                            HorizontalTextAlignment = TextAlignment.Center
                                        },
                                        new Label
                                        {
                                            Text = PriceFormat(period.Amount) ?? "",
                                            TextColor = Color.FromHex("#99000000"),
                                            Margin = 0,
                                            FontSize = 14,
                                            HorizontalTextAlignment = TextAlignment.Center
                                        },
                                  }
                            }
                        };
                        stackLayoutGroup.Children.Add(frame);
                    }
                    else
                    {
                        Frame frame = new Frame
                        {
                            Padding = new Thickness(0),
                            BorderColor = Color.FromHex("#33000000"),
                            HasShadow = false,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Margin = count == 0 ? new Thickness(0, 0, 10, 0) : new Thickness(10, 0, 0, 0),
                            Content = new StackLayout
                            {
                                Margin = 0,
                                Padding = 20,
                                Spacing = 0,
                                Children =
                                    {
                                        new Label
                                        {
                                            Text = currentOfferTimeline.ToShortDateString(),
                                            TextColor = Color.FromHex("#33000000"),
                                            Margin = new Thickness(0, 0, 0, 10),
                                            FontSize = 14,
                                            HorizontalTextAlignment = TextAlignment.Center
                                        },
                                        new Label
                                        {
                                            Text = PriceFormat(period.Amount) ?? "",
                                            TextColor = Color.FromHex("#33000000"),
                                            Margin = 0,
                                            FontSize = 14,
                                            HorizontalTextAlignment = TextAlignment.Center
                                        },
                                  }
                            }
                        };
                        stackLayoutGroup.Children.Add(frame);
                    }
                    // Incremented for hidden periods as well, so a row's second frame always gets
                    // the left margin whichever branch built the first.
                    count += 1;
                }
                // The row is added even when all its periods went through the faint branch; rows
                // are never skipped.
                stack_PremiumBox.Children.Add(stackLayoutGroup);
            }
        }

        /// <summary>
        /// Shows the cash section only when CashImdentityType is Alır. Its amount labels are filled
        /// only when both the monthly and the annual amounts are present.
        /// </summary>
        private void FillCashImdentity()
        {
            // A null type hides the section the same way as any other value apart from Alır.
            if (_viewModel.ApplicationJobOffer.CashImdentityType.HasValue
                && _viewModel.ApplicationJobOffer.CashImdentityType.Value == CompensationType.Alır)
            {
                stack_CashImdentity.IsVisible = true;
                box_CashImdentityLine.IsVisible = true;
            }
            else
            {
                stack_CashImdentity.IsVisible = false;
                box_CashImdentityLine.IsVisible = false;
            }

            if (_viewModel.ApplicationJobOffer.CashImdentity.HasValue)
            {
                // If either amount is missing, both labels keep whatever text they already had;
                // they are not cleared.
                if (_viewModel.ApplicationJobOffer.AnnualCashImdentity.HasValue)
                {
                    // Shows the monthly gross amount followed by "x 12", and the next line puts
                    // the annual figure in its own label.
                    lbl_CashImdentityAndCount.Text = $"Brüt {PriceFormat(_viewModel.ApplicationJobOffer.CashImdentity)} x 12";
                    lbl_AnnualCashImdentity.Text = PriceFormat(_viewModel.ApplicationJobOffer.AnnualCashImdentity) ?? "";
                }
            }
        }

        /// <summary>
        /// Sets the language-compensation header from LanguageCompensationType, then appends one
        /// frame per compensation degree. Only the offer's own degree is highlighted, and degrees
        /// above it are hidden.
        /// </summary>
        private void PrepareLangCompensation()
        {
            #region Language Compensation

            // Alır and Almaz both show the section with the monthly and annual amounts and differ
            // only in the description text. Almaz1 shows the section with empty amount labels, and
            // any other value, including null, hides it.
            if (_viewModel.ApplicationJobOffer.LanguageCompensationType.HasValue
                && _viewModel.ApplicationJobOffer.LanguageCompensationType.Value == CompensationType.Alır)
            {
                lbl_LanguageCompensationDesc.Text = "İngilizce dil tazminatın 1. derece olarak belirlendi.";
                stack_LanguageContainer.IsVisible = true;
                box_LanguageLine.IsVisible = true;
                lbl_LanguageSalaryAndCount.Text = $"Brüt {PriceFormat(_viewModel.ApplicationJobOffer.LanguageCompensation)} x 12";
                lbl_AnnualLanguageSalary.Text = PriceFormat(_viewModel.ApplicationJobOffer.AnnualLanguageCompensation) ?? "";
            }
            else if (_viewModel.ApplicationJobOffer.LanguageCompensationType.HasValue
                && _viewModel.ApplicationJobOffer.LanguageCompensationType.Value == CompensationType.Almaz)
            {
                lbl_LanguageCompensationDesc.Text = "İngilizce dil tazminatın 2. derece olarak belirlendi. " +
                    "İlerleyen dönemde TOEFL-IBT sınavına girerek yeterli puanı alman durumunda 1. derece dil tazminatından yararlanabilirsin.";
                stack_LanguageContainer.IsVisible = true;
                box_LanguageLine.IsVisible = true;
                lbl_LanguageSalaryAndCount.Text = $"Brüt {PriceFormat(_viewModel.ApplicationJobOffer.LanguageCompensation)} x 12";
                lbl_AnnualLanguageSalary.Text = PriceFormat(_viewModel.ApplicationJobOffer.AnnualLanguageCompensation) ?? "";
            }
            else if (_viewModel.ApplicationJobOffer.LanguageCompensationType.HasValue
                && _viewModel.ApplicationJobOffer.LanguageCompensationType.Value == CompensationType.Almaz1)
            {
                lbl_LanguageCompensationDesc.Text = "İlerleyen dönemde TOEFL- IBT sınavına girerek yeterli puan alman durumunda 1. veya 2. derece tazminattan yararlanabilirsin.";
                stack_LanguageContainer.IsVisible = true;
                box_LanguageLine.IsVisible = true;
                // Both amount labels are cleared explicitly, so text from an earlier Alır or Almaz
                // state does not remain under the Almaz1 description.
                lbl_LanguageSalaryAndCount.Text = string.Empty;
                lbl_AnnualLanguageSalary.Text = string.Empty;
            }
            else
            {
                stack_LanguageContainer.IsVisible = false;
                box_LanguageLine.IsVisible = false;
            }

            // Frames are appended to stack_LanguageCompensation without clearing it here, one per
            // entry in LanguageJobCompensations, in list order.
            foreach (var degree in _viewModel.LanguageJobCompensation.LanguageJobCompensations)
            {
                // When OfferType is 2, each degree's SalaryAmount is divided by 30 on the view
                // model's own objects, not on a copy, so the shown amount and any later reader see
                // the divided value. For example, 3000 becomes 100.
                if (_viewModel.ApplicationJobOffer.OfferType == 2)
                {
                    degree.SalaryAmount /= 30;
                }

                // Only the degree equal to the offer's Degreee can get the highlighted frame, and
                // only when the compensation type is Alır or Almaz. Every other case, including
                // Almaz1 and null, falls through to the faint frame below.
                if (degree.Degree == _viewModel.ApplicationJobOffer.Degreee)
                {
                    if (_viewModel.ApplicationJobOffer.LanguageCompensationType.HasValue)
                    {
                        if (_viewModel.ApplicationJobOffer.LanguageCompensationType.Value == CompensationType.Alır
                            || _viewModel.ApplicationJobOffer.LanguageCompensationType.Value == CompensationType.Almaz)
                        {
                            // ClassId stores the degree number as a string; the hiding loop at the
                            // end of the method finds frames by this value.
                            Frame frame = new Frame
                            {
                                Padding = new Thickness(0),
                                BorderColor = Color.FromHex("#99000000"),
                                ClassId = degree.Degree.ToString(),
                                HasShadow = false,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Margin = new Thickness(0, 0, 0, 20),
                                Content = new StackLayout
                                {
                                    Margin = 0,
                                    Padding = 0,
                                    Spacing = 0,
                                    Children =
                                    {
                                        new Label
                                        {
                                            Text = degree.Name,
                                            TextColor = Color.FromHex("#99000000"),
                                            Margin = new Thickness(20,10),
                                            FontSize = 14,
                                            FontAttributes = FontAttributes.Bold,
                                            HorizontalTextAlignment = TextAlignment.Start
                                        },
                                        new BoxView
                                        {
                                            HeightRequest = 1,
                                            Color = Color.FromHex("#33000000"),
                                            HorizontalOptions = LayoutOptions.FillAndExpand
                                        },
                                        new StackLayout
                                        {
                                            Spacing = 0,
                                            Margin = 0,
                                            Padding = new Thickness(20,10),
                                            Orientation = StackOrientation.Horizontal,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // The "##" custom format drops a zero entirely and
                                                    // rounds any fraction, so a MinScore of 0 and a
                                                    // MaxScore of 85.6 show as " - 86 Puan".
                                                    TextColor = Color.FromHex("#99000000"),
                                                    Text = $"{degree.MinScore.ToString("##")} - {degree.MaxScore.ToString("##")} Puan",
                                                    FontSize = 14,
                                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                                    HorizontalTextAlignment = TextAlignment.Start
                                                },
                                                new Label
                                                {
                                                    TextColor = Color.FromHex("#99000000"),
                                                    Text = PriceFormat(degree.SalaryAmount) ?? "",
                                                    FontSize = 14,
                                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                                    HorizontalTextAlignment = TextAlignment.Start
                                                }
                                            }
                                        }
                                    }
                                }
                            };
                            stack_LanguageCompensation.Children.Add(frame);
                            // Skips the faint frame so the matching degree is added only once.
                            continue;
                        }
                    }
                }

                // Default frame for every degree that is not highlighted: the same layout, with
                // #33 alpha colours for text and border.
                Frame frame1 = new Frame
                {
                    Padding = new Thickness(0),
                    BorderColor = Color.FromHex("#33000000"),
                    ClassId = degree.Degree.ToString(),
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 0, 0, 20),
                    Content = new StackLayout
                    {
                        Margin = 0,
                        Padding = 0,
                        Spacing = 0,
                        Children =
                                    {
                                        new Label
                                        {
                                            Text = degree.Name,
                                            TextColor = Color.FromHex("#33000000"),
                                            Margin = new Thickness(20,10),
                                            FontSize = 14,
                                            FontAttributes = FontAttributes.Bold,
                                            HorizontalTextAlignment = TextAlignment.Start
                                        },
                                        new BoxView
                                        {
                                            HeightRequest = 1,
                                            Color = Color.FromHex("#33000000"),
                                            HorizontalOptions = LayoutOptions.FillAndExpand
                                        },
                                        new StackLayout
                                        {
                                            Spacing = 0,
                                            Margin = 0,
                                            Padding = new Thickness(20,10),
                                            Orientation = StackOrientation.Horizontal,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    TextColor = Color.FromHex("#33000000"),
                                                    Text = $"{degree.MinScore.ToString("##")} - {degree.MaxScore.ToString("##")} Puan",
                                                    FontSize = 14,
                                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                                    HorizontalTextAlignment = TextAlignment.Start
                                                },
                                                new Label
                                                {
                                                    TextColor = Color.FromHex("#33000000"),
                                                    Text = PriceFormat(degree.SalaryAmount) ?? "",
                                                    FontSize = 14,
                                                    HorizontalOptions = LayoutOptions.StartAndExpand,
                                                    HorizontalTextAlignment = TextAlignment.Start
                                                }
                                            }
                                        }
                                    }
                    }
                };
                stack_LanguageCompensation.Children.Add(frame1);
            }

            // Degreee 0 skips the hiding step, so every degree frame stays visible.
            if (_viewModel.ApplicationJobOffer.Degreee != 0)
            {
                // Hides the frames for degree numbers Degreee+1 up to the list count. For example,
                // Degreee 2 with 4 entries hides the frames whose ClassId is "3" or "4". This only
                // lines up when the degrees are numbered from 1 to the count.
                for (int i = _viewModel.ApplicationJobOffer.Degreee + 1; i <= _viewModel.LanguageJobCompensation.LanguageJobCompensations.Count; i++)
                {
                    // FirstOrDefault takes only the first child with this ClassId, and a number
                    // with no matching frame is skipped by the null check.
                    var element = stack_LanguageCompensation.Children.Where(x => x.ClassId == i.ToString()).FirstOrDefault();
                    if (element != null)
                    {
                        element.IsVisible = false;
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Fills stack_Benefits from the offer's benefits. With two or more, only the first is
        /// shown, followed by a tappable "Daha Fazla" label that opens the full list in a popup; a
        /// single benefit is shown alone, and a null or empty list adds nothing.
        /// </summary>
        private void OtherRightsFormatedStrings()
        {
            if (_viewModel.ApplicationJobOffer.Benefits != null)
            {
                if (_viewModel.ApplicationJobOffer.Benefits.Count > 1)
                {
                    // Take(1) limits the inline preview to the first benefit; the rest appear only
                    // in the popup.
                    foreach (var listItem in _viewModel.ApplicationJobOffer.Benefits.Take(1))
                    {
                        Label label = new Label
                        {
                            Margin = new Thickness(10, 0, 10, 10)
                        };

                        FormattedString formattedString = new FormattedString();

                        // When Description is empty, this span holds just the Name (or "" if Name
                        // is null). Otherwise it holds "Name: " so the description span that
                        // follows reads as a label and its value.
                        formattedString.Spans.Add(new Span
                        {
                            Text = string.IsNullOrEmpty(listItem.Description) ? listItem.Name ?? "" : $"{listItem.Name}: ",
                            FontSize = 14,
                            TextColor = Color.FromHex("#cc000000")
                        });

                        // The description gets its own lighter span (#99 against #cc for the
                        // name), so the name stands out within one label.
                        formattedString.Spans.Add(new Span
                        {
                            Text = listItem.Description,
                            FontSize = 14,
                            TextColor = Color.FromHex("#99000000")
                        });

                        label.FormattedText = formattedString;

                        stack_Benefits.Children.Add(label);
                    }

                    // Colour comes from Statics.WelvetoRed so the label looks like a link.
                    Label labelMore = new Label
                    {
                        Text = "Daha Fazla",
                        Margin = new Thickness(10, 0, 10, 10),
                        FontSize = 14,
                        TextColor = Statics.WelvetoRed
                    };
                    // Labels have no built-in tap event, so a TapGestureRecognizer provides the
                    // tap handling.
                    var tapGestureRecognizerMore = new TapGestureRecognizer();
                    tapGestureRecognizerMore.Tapped += async (sender, e) =>
                    {
                        // PushPopupAsync from Rg.Plugins.Popup shows the page over the current
                        // one. It receives the whole Benefits list, not only the items left out of
                        // the preview.
                        await Navigation.PushPopupAsync(new OtherRightsPopupPage
                        {
                            Benefits = _viewModel.ApplicationJobOffer.Benefits
                        });
                    };
                    labelMore.GestureRecognizers.Add(tapGestureRecognizerMore);
                    stack_Benefits.Children.Add(labelMore);
                }
                else if (_viewModel.ApplicationJobOffer.Benefits.Count > 0)
                {
                    // Same label building as the preview branch; here the count can only be 1.
                    foreach (var listItem in _viewModel.ApplicationJobOffer.Benefits)
                    {
                        Label label = new Label
                        {
                            Margin = new Thickness(10, 0, 10, 10)
                        };

                        FormattedString formattedString = new FormattedString();

                        formattedString.Spans.Add(new Span
                        {
                            Text = string.IsNullOrEmpty(listItem.Description) ? listItem.Name ?? "" : $"{listItem.Name}: ",
                            FontSize = 14,
                            TextColor = Color.FromHex("#cc000000")
                        });

                        formattedString.Spans.Add(new Span
                        {
                            Text = listItem.Description,
                            FontSize = 14,
                            TextColor = Color.FromHex("#99000000")
                        });

                        label.FormattedText = formattedString;

                        stack_Benefits.Children.Add(label);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the description for PerformanceBonusType: codes 1, 2, 3 and 4 each set their own
        /// fixed text and return at once. A null type hides the section, and any other value leaves
        /// both the label and the section as they were.
        /// </summary>
        private void FillPerformanceBonusType()
        {
            if (_viewModel.ApplicationJobOffer.PerformanceBonusType.HasValue)
            {
                if (_viewModel.ApplicationJobOffer.PerformanceBonusType.Value == 1)
                {
                    lbl_PerformanceBonusTypeContent.Text = "Yılda bir kez prim ödemesi yapılır. Ödemenin miktarı performansına göre belirlenir. Performans primi için ilgili dönem içinde 90 günden fazla çalışmış olman ve minimum performans kriterlerini karşılaman gerekir.";
                    return;
                }

                if (_viewModel.ApplicationJobOffer.PerformanceBonusType.Value == 2)
                {
                    lbl_PerformanceBonusTypeContent.Text = "Yılda iki kez prim ödemesi yapılır. Ödemenin miktarı performansına göre belirlenir. Performans primi için ilgili dönem içinde 90 günden fazla çalışmış olman ve minimum performans kriterlerini karşılaman gerekir.";
                    return;
                }

                if (_viewModel.ApplicationJobOffer.PerformanceBonusType.Value == 4)
                {
                    lbl_PerformanceBonusTypeContent.Text = "Yılda dört kez prim ödemesi yapılır. Ödemenin miktarı performansına göre belirlenir. Performans primi için ilgili dönem içinde 30 günden fazla çalışmış olman ve minimum performans kriterlerini karşılaman gerekir.";
                    return;
                }

                if (_viewModel.ApplicationJobOffer.PerformanceBonusType.Value == 3)
                {
                    lbl_PerformanceBonusTypeContent.Text = "Akbanklılar yılda bir kez prim ödemesi alır. Ödemenin miktarı performansına göre belirlenir. Performans primi için ilgili dönem içinde 30 günden fazla çalışmış olman ve minimum performans kriterlerini karşılaman gerekir.";
                    return;
                }
            }
            else
            {
                // Only the null case hides stack_PerformanceBonusType; this method never sets it
                // back to visible.
                stack_PerformanceBonusType.IsVisible = false;
            }
        }

        /// <summary>
        /// ifa, ifb and ifc hold the values of ApplicationId, IsReadOnly and
        /// TimelineDefinitionResult below.
        /// </summary>
        private Guid ifa;
        private bool ifb;
        private int ifc;

        /// <summary>
        /// The equality check makes repeated sets of the same value silent, so bindings update only
        /// on a real change. OnPropertyChanged comes from the Xamarin.Forms base class and raises
        /// PropertyChanged for the given name.
        /// </summary>
        public Guid ApplicationId
        {
            get => ifa;
            set
            {
                if (ifa == value)
                {
                    return;
                }
                ifa = value;
                OnPropertyChanged(nameof(ApplicationId));
            }
        }

        /// <summary>
        /// Same guard-then-notify pattern as ApplicationId, storing into ifb.
        /// </summary>
        public bool IsReadOnly
        {
            get => ifb;
            set
            {
                if (ifb == value)
                {
                    return;
                }
                ifb = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }

        /// <summary>
        /// Same guard-then-notify pattern, storing into ifc. Nothing in these methods reads the
        /// stored integer.
        /// </summary>
        public int TimelineDefinitionResult
        {
            get => ifc;
            set
            {
                if (ifc == value)
                {
                    return;
                }
                ifc = value;
                OnPropertyChanged(nameof(TimelineDefinitionResult));
            }
        }
    }
}
