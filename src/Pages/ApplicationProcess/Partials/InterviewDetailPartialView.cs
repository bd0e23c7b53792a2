/*
 * Builds the card for one interview as a vertical stack: a bold title, then icon rows for the
 * date, the address and each interviewer, and, when collective slots exist, a tappable bar that
 * opens AddOrUpdateSlotPage modally. The date and address labels are kept in fields because the
 * slot page's closing message rewrites them after a slot is booked. slotPage is both the open page
 * and the guard: it is set when the bar is tapped and cleared when that page's message arrives, so
 * one view opens at most one slot page at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicantApp.Constants;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels.Timeline;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
    /// <summary>
    /// One interview of the interview stage: its title, date, address with a map link, the
    /// interviewers, and for a collective interview the choice of a slot.
    /// </summary>
    public class InterviewDetailPartialView : ContentView
    {
        private readonly Label lbl_InterviewDate;
        private readonly Label lbl_Address;
        /// <summary>
        /// Null while no slot page is open; holds the page this view pushed, so its closing message
        /// can be told apart from those of other interview views.
        /// </summary>
        private AddOrUpdateSlotPage slotPage;

        public InterviewDetailPartialView(Guid applicationId, string title, string interviewDateText, string address, string longitude, string latitude, List<Interviewers> interviewers, List<CollectiveInterview> collectiveInterviews)
        {
            var stack = new StackLayout { Spacing = 10, Margin = new Thickness(0, 0, 0, 30) };
            stack.Children.Add(new Label { AutomationId = "lbl_InterviewTitle", Text = title, FontSize = 16, FontAttributes = FontAttributes.Bold, TextColor = Statics.WelvetoFontGray });

            // Kept in a field so a booked slot can replace the date text later.
            lbl_InterviewDate = new Label { Text = interviewDateText };
            stack.Children.Add(Row("ic_date_time.svg", lbl_InterviewDate));

            lbl_Address = new Label();
            // SetAddress writes into lbl_Address, so the label has to exist before this call.
            SetAddress(address, latitude, longitude);
            stack.Children.Add(Row("ak_bullet.svg", lbl_Address));

            // A null interviewer list is treated as empty, leaving only the date and address rows.
            foreach (var interviewer in interviewers ?? new List<Interviewers>())
            {
                var lbl_Interviewer = new Label { AutomationId = "lbl_Interviewer", Text = interviewer.FullName };
                if (!string.IsNullOrEmpty(interviewer.Link))
                {
                    // The colour is set before Row runs, because Row applies its dark default only
                    // to labels still at Color.Default.
                    lbl_Interviewer.TextColor = Statics.WelvetoRed;
                    var linkTap = new TapGestureRecognizer();
                    linkTap.Tapped += (sender, e) =>
                    {
                        // A link that is not an absolute URI does nothing when tapped.
                        if (Uri.TryCreate(interviewer.Link, UriKind.Absolute, out Uri linkUri))
                            Device.OpenUri(linkUri);
                    };
                    lbl_Interviewer.GestureRecognizers.Add(linkTap);
                }
                stack.Children.Add(Row("ic_person_red.svg", lbl_Interviewer));
            }

            // A collective interview is booked by choosing one of its slots.
            if (collectiveInterviews != null && collectiveInterviews.Any())
            {
                var stack_ChooseSlot = new StackLayout
                {
                    AutomationId = "stack_ChooseSlot",
                    HeightRequest = 35,
                    Padding = new Thickness(10, 5),
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Statics.WelvetoLookupBackgroundGray,
                    Children =
                    {
                        new Label { Text = "Görüşme zamanını seç", TextColor = Statics.WelvetoFontGray, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand },
                        new SvgCachedImage { Source = "ic_add.svg", WidthRequest = 20, HeightRequest = 20, VerticalOptions = LayoutOptions.Center }
                    }
                };
                var chooseTap = new TapGestureRecognizer();
                chooseTap.Tapped += async (sender, e) =>
                {
                    // Repeated taps while the page is open push nothing more.
                    if (slotPage == null)
                    {
                        slotPage = new AddOrUpdateSlotPage(collectiveInterviews, applicationId);
                        await Navigation.PushModalAsync(slotPage);
                    }
                };
                stack_ChooseSlot.GestureRecognizers.Add(chooseTap);
                stack.Children.Add(new Frame { HasShadow = false, CornerRadius = 5, Padding = 0, IsClippedToBounds = true, Content = stack_ChooseSlot });

                // The slot page tells on closing; a booked slot (not closed with cancel) is shown.
                MessagingCenter.Subscribe<AddOrUpdateSlotPage>(this, "IsPagePopuped", (page) =>
                {
                    // Every interview view with slots subscribes to the same message, so each one
                    // reacts only to the page it opened itself.
                    if (page != slotPage)
                        return;

                    // Cleared before the check below, so even a cancelled page lets the bar open a
                    // new one.
                    slotPage = null;
                    // An empty StartDate means no slot was picked, and the date and address shown
                    // stay as they were.
                    if (!page.IsClosed && !string.IsNullOrEmpty(page.StartDate))
                    {
                        lbl_InterviewDate.Text = $"{page.StartDate} - {page.EndDate}";
                        // The booked slot's own address and coordinates replace the interview's,
                        // and the map link is rebuilt from them.
                        SetAddress(page.Address, page.Latitude, page.Longitude);
                    }
                });
            }

            Content = stack;
        }

        /// <summary>
        /// Styles the label in place (size 16, filling the width) and pairs it with a 20 by 20 icon
        /// aligned to its top.
        /// </summary>
        private static View Row(string icon, Label label)
        {
            label.FontSize = 16;
            if (label.TextColor == Color.Default)
                label.TextColor = Statics.WelvetoFontDarkGray;
            label.HorizontalOptions = LayoutOptions.FillAndExpand;

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                Children =
                {
                    new SvgCachedImage { Source = SvgImageSource.FromFile(icon), WidthRequest = 20, HeightRequest = 20, VerticalOptions = LayoutOptions.Start },
                    label
                }
            };
        }

        /// <summary>
        /// The address, followed by a map link when both coordinates are given. The coordinates may
        /// come with a comma decimal separator, which the map query does not take.
        /// </summary>
        private void SetAddress(string address, string latitude, string longitude)
        {
            var text = new FormattedString();
            text.Spans.Add(new Span { Text = address });
            // Both coordinates must be non-empty; otherwise only the address text is shown, with
            // no map link.
            if (!string.IsNullOrEmpty(latitude) && !string.IsNullOrEmpty(longitude))
            {
                text.Spans.Add(new Span { Text = Environment.NewLine });
                var mapSpan = new Span { Text = AppResources.SeeMap, TextColor = Statics.WelvetoRed };
                var mapTap = new TapGestureRecognizer();
                // For example "40,5" and "29,25" give the point "40.5,29.25", which opens as
                // "geo:40.5,29.25?q=40.5,29.25".
                var point = latitude.Replace(",", ".") + "," + longitude.Replace(",", ".");
                mapTap.Tapped += (sender, e) => Device.OpenUri(new Uri("geo:" + point + "?q=" + point));
                mapSpan.GestureRecognizers.Add(mapTap);
                text.Spans.Add(mapSpan);
            }
            // The whole formatted text is replaced each time, so a second call drops the previous
            // address and link.
            lbl_Address.FormattedText = text;
        }
    }
}
