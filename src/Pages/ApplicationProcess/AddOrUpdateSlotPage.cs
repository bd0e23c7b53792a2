/*
 * Builds a modal page where the user picks one interview slot from a list of collective interviews
 * and saves it for an application. The constructor creates one card per interview. Tapping the
 * radio image on a card that still has quota copies that slot's dates, address and coordinates
 * into the page properties and stores its ids in the view model. Save passes the stored ids to the
 * view model's InterviewAddSlot and closes the page only on success. Close and Cancel clear the
 * fields and close it. Both paths send "IsPagePopuped" before popping the modal.
 */
using ApplicantApp.Constants;
using ApplicantApp.Resources;
using ApplicantApp.Services.ApiModels.Timeline;
using ApplicantApp.ViewModels.ApplicationProcess;
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddOrUpdateSlotPage : ContentPage
    {
        /// <summary>
        /// Holds the radio image of every card, including dimmed ones without quota, so a selection
        /// can reset the others to gray.
        /// </summary>
        private List<FFImageLoading.Svg.Forms.SvgCachedImage> slotsRb = new List<FFImageLoading.Svg.Forms.SvgCachedImage>();

        private bool _IsClosed;
        /// <summary>
        /// Setters that return early on an equal value raise no change notification for a no-op
        /// assignment; strings are compared ordinally, so case differences count as changes.
        /// </summary>
        public bool IsClosed
        {
            get { return _IsClosed; }
            set
            {
                if (_IsClosed == value) { return; }
                _IsClosed = value;
                OnPropertyChanged(nameof(IsClosed));
            }
        }
        private string _StartDate;
        public string StartDate
        {
            get { return _StartDate; }
            set
            {
                if (string.Equals(_StartDate, value, StringComparison.Ordinal)) { return; }
                _StartDate = value;
                OnPropertyChanged(nameof(StartDate));
            }
        }
        private string _EndDate;
        public string EndDate
        {
            get { return _EndDate; }
            set
            {
                if (string.Equals(_EndDate, value, StringComparison.Ordinal)) { return; }
                _EndDate = value;
                OnPropertyChanged(nameof(EndDate));
            }
        }
        private string _Address;
        public string Address
        {
            get { return _Address; }
            set
            {
                if (string.Equals(_Address, value, StringComparison.Ordinal)) { return; }
                _Address = value;
                OnPropertyChanged(nameof(Address));
            }
        }
        private string _Latitude;
        public string Latitude
        {
            get { return _Latitude; }
            set
            {
                if (string.Equals(_Latitude, value, StringComparison.Ordinal)) { return; }
                _Latitude = value;
                OnPropertyChanged(nameof(Latitude));
            }
        }
        private string _Longitude;
        public string Longitude
        {
            get { return _Longitude; }
            set
            {
                if (string.Equals(_Longitude, value, StringComparison.Ordinal)) { return; }
                _Longitude = value;
                OnPropertyChanged(nameof(Longitude));
            }
        }

        /// <summary>
        /// Holds the currently selected SlotId and InterviewId; the save handler reads them, and
        /// the radio tap handlers write them.
        /// </summary>
        InterviewsSlotViewModel _viewModel = new InterviewsSlotViewModel();
        public AddOrUpdateSlotPage(List<CollectiveInterview> CollectiveInterviews, Guid ApplicationId)
        {
            InitializeComponent();

            // One recognizer instance serves both the close and cancel areas, so the two behave
            // identically.
            var stackCloseGesture = new TapGestureRecognizer();
            stackCloseGesture.Tapped += (sender, e) =>
            {
                StartDate = EndDate = Address = Latitude = Longitude = string.Empty;
                IsClosed = true;
                MessagingCenter.Send(this, "IsPagePopuped");
                // The pop is not awaited, so the handler returns before the modal finishes
                // closing.
                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(stackCloseGesture);
            stack_Cancel.GestureRecognizers.Add(stackCloseGesture);

            var stackSaveGesture = new TapGestureRecognizer();
            stackSaveGesture.Tapped += async (sender, e) =>
            {
                var id = _viewModel.SlotId;
                // Run returns a bool; on false the page stays open with the current selection
                // kept.
                var result = await _viewModel.Run(_viewModel.InterviewAddSlot(ApplicationId));
                if (result)
                {
                    MessagingCenter.Send(this, "IsPagePopuped");
                    await Navigation.PopModalAsync();
                }
            };
            stack_Add.GestureRecognizers.Add(stackSaveGesture);

            // Each CollectiveInterview yields one Frame appended to stack_slots, in list order.
            foreach(var i in CollectiveInterviews)
            {
                var content = new Frame
                {
                    IsClippedToBounds = true,
                    HasShadow = false,
                    CornerRadius = 5,
                    Margin = new Thickness(0, 0, 0, 20),
                    Padding = new Thickness(10),
                    BackgroundColor = Statics.WelvetoLookupBackgroundGray
                };

                var gridContent = new Grid
                {
                    RowSpacing = 10,
                    ColumnSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition{ Width = GridLength.Auto },
                        new ColumnDefinition{ Width = GridLength.Star },
                    }
                };

                var rb_choose = new FFImageLoading.Svg.Forms.SvgCachedImage
                {
                    Source = "ic_radio_gray.svg",
                    WidthRequest = 20,
                    HeightRequest = 20,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start
                };

                // Only slots with RemainingQuota above zero get a tap handler; full slots are
                // drawn at 0.4 opacity and cannot be selected.
                if (i.RemainingQuota > 0)
                {
                    var rb_chooseClick = new TapGestureRecognizer();
                    rb_chooseClick.Tapped += (s, e) =>
                    {
                        // InterviewId holds comma-separated GUIDs, e.g. "a,b" yields two Guids;
                        // Guid.Parse throws FormatException on any entry that is not a GUID.
                        var id = i.InterviewId.Split(',');
                        var ids = new Guid[id.Length];
                        for (int k = 0; k < id.Length; k++) { ids[k] = Guid.Parse(id[k]); }
                        // Radio images whose AutomationId differs from the tapped slot's Id are
                        // reset to gray; the tapped image is set red only afterwards, so it ends
                        // red even if this reset also matched it.
                        slotsRb.Where(x => x.AutomationId != i.Id).ToList().ForEach(x => x.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_radio_gray.svg"));
                        // Date is split on '-' and only the first two pieces are kept, e.g. "10:00
                        // - 11:00" gives "10:00" and "11:00"; a Date without a hyphen makes index
                        // 1 throw IndexOutOfRangeException.
                        StartDate = i.Date.Split('-')[0].Trim();
                        EndDate = i.Date.Split('-')[1].Trim();
                        Address = i.Address;
                        Latitude = i.Latitude;
                        Longitude = i.Longitude;
                        // Guid.Parse throws if the slot Id is not a GUID, leaving the view model
                        // with the previous SlotId.
                        _viewModel.SlotId = Guid.Parse(i.Id);
                        _viewModel.InterviewId = ids;
                        rb_choose.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_radio_red.svg");
                    };
                    rb_choose.GestureRecognizers.Add(rb_chooseClick);
                }
                else
                {
                    content.Opacity = 0.4;
                }

                slotsRb.Add(rb_choose);

                var stackInfos = new StackLayout();
                var lbl_date = new Label
                {
                    AutomationId = "lbl_SlotDate",
                    TextColor = Statics.WelvetoFontGray,
                    Margin = new Thickness(20, 0, 0, 10)
                };
                // Shows start and end on separate lines, using the same hyphen split as the tap
                // handler.
                lbl_date.FormattedText = new FormattedString();
                lbl_date.FormattedText.Spans.Add(new Span { Text = i.Date.Split('-')[0].Trim() });
                lbl_date.FormattedText.Spans.Add(new Span { Text = Environment.NewLine });
                lbl_date.FormattedText.Spans.Add(new Span { Text = i.Date.Split('-')[1].Trim() });

                var lbl_location = new Label
                {
                    AutomationId = "lbl_SlotAddress",
                    TextColor = Statics.WelvetoFontGray,
                    Margin = new Thickness(20, 0, 0, 0)
                };
                lbl_location.FormattedText = new FormattedString();
                lbl_location.FormattedText.Spans.Add(new Span { Text = i.Address });

                // The "see map" link is added only when both coordinates are non-empty.
                if (!string.IsNullOrEmpty(i.Latitude) && !string.IsNullOrEmpty(i.Longitude))
                {
                    lbl_location.FormattedText.Spans.Add(new Span { Text = Environment.NewLine });
                    var showMapSpan = new Span { Text = AppResources.SeeMap, TextColor = Statics.WelvetoRed };
                    var showMapSpanClick = new TapGestureRecognizer();
                    showMapSpanClick.Tapped += (s, e) =>
                    {
                        // Removes every "M" and turns decimal commas into dots before building the
                        // query, e.g. Latitude "48,85" and Longitude "2,35" give query=48.85,2.35.
                        Device.OpenUri(new Uri("https://www.google.com/maps/search/?api=1&query=" + i.Latitude.Replace("M", "").Replace(",", ".") + "," + i.Longitude.Replace("M", "").Replace(",", ".")));
                    };
                    showMapSpan.GestureRecognizers.Add(showMapSpanClick);
                    lbl_location.FormattedText.Spans.Add(showMapSpan);
                }

                stackInfos.Children.Add(lbl_date);
                stackInfos.Children.Add(lbl_location);
                // Column 0 is Auto-width, so the radio image takes its 20-unit size, and column 1
                // gives the info stack the remaining width.
                gridContent.Children.Add(rb_choose, 0, 0);
                gridContent.Children.Add(stackInfos, 1, 0);
                content.Content = gridContent;
                // stack_slots is the container named in the page's XAML that holds the cards.
                stack_slots.Children.Add(content);
            }
        }
    }
}
