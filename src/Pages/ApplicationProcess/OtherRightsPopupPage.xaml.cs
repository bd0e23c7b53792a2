/*
 * A popup page that shows benefit items as two-tone text labels and closes itself when the
 * top-back area is tapped. Assigning Benefits builds one label per item in stack_Benefits, then
 * raises a property change.
 */
using ApplicantApp.Services.ApiModels.Timeline;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherRightsPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public List<BenefitsItemModel> _benefits;

        public OtherRightsPopupPage()
        {
            InitializeComponent ();
            var TopBack_Tap = new TapGestureRecognizer();
            TopBack_Tap.Tapped += (s, a) =>
            {
                // The returned task isn't awaited, so the tap handler returns before the closing
                // animation ends.
                Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(Navigation, animate: true);
            };
            stack_TopBack.GestureRecognizers.Add(TopBack_Tap);
        }

        public List<BenefitsItemModel> Benefits
        {
            get => _benefits;
            set
            {
                // List doesn't override Equals, so this skips only a reassignment of the same list
                // instance.
                if (Equals(Benefits, value))
                    return;
                _benefits = value;
                foreach (var item in _benefits)
                {
                    var linkLabel = new Label
                    {
                        Margin = new Thickness(10, 0, 10, 10),
                    };

                    FormattedString formattedString = new FormattedString();
                    // With an empty Description, only the Name shows, and a null Name shows as
                    // empty text; otherwise Name "Rent" and Description "Paid monthly" render as
                    // "Rent: Paid monthly".
                    formattedString.Spans.Add(new Span { Text = string.IsNullOrEmpty(item.Description) ? item.Name ?? "" : item.Name + ": ", FontSize = 14, TextColor = Color.FromHex("#cc000000")});
                    formattedString.Spans.Add(new Span { Text = item.Description, FontSize = 14, TextColor = Color.FromHex("#99000000") });

                    linkLabel.FormattedText = formattedString;


                    stack_Benefits.Children.Add(linkLabel);
                }
                OnPropertyChanged(nameof(Benefits));
            }
        }
    }
}
