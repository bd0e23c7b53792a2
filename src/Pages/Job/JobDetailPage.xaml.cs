/*
 * Shows one job ad: it loads the ad's details through the view model, fills the page's labels and
 * sections from them, and lets the user apply, go back or share a link. The constructor wires the
 * tap handlers. OnAppearing runs BuildUI once, which fetches the detail and passes it to
 * PrepareUI. PrepareUI fills the sections and finally asks for location permission; only when that
 * is granted does GenerateMap build the map of the ad's cities. JobAdId and JobId must be set
 * before the page appears, since loading uses JobAdId and the share link and apply flow use both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Helpers;
using ApplicantApp.Pages.Job.Templates;
using ApplicantApp.Pages.Profile;
using ApplicantApp.Services.ApiModels.Job;
using ApplicantApp.ViewModels.Job;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace ApplicantApp.Pages.Job
{
    public partial class JobDetailPage : ContentPage
    {
        #region Properties
        /// <summary>
        /// Guards the one-time load in OnAppearing; false until the first appearance, then true for
        /// the page's lifetime. Like the other properties here, the setter raises PropertyChanged
        /// only when the value actually changes.
        /// </summary>
        public bool IsFirstLoading
        {
            set
            {
                if (_IsFirstLoading == value)
                    return;
                _IsFirstLoading = value;
                OnPropertyChanged();
            }
            get { return _IsFirstLoading; }
        }

        /// <summary>
        /// Key passed to GetJobDetail when the page first appears, and written into the share link.
        /// </summary>
        public Guid JobAdId
        {
            get { return _JobAdId; }
            set
            {
                if (_JobAdId == value)
                    return;
                _JobAdId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Passed on to ProfileUpdatePage when applying, and written into the share link.
        /// </summary>
        public Guid JobId
        {
            get { return _JobId; }
            set
            {
                if (_JobId == value)
                    return;
                _JobId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set at the end of PrepareUI from the detail's ApplicationType (2 means true). Until the
        /// detail has loaded it stays false, so the apply flow only sees the real value after
        /// loading.
        /// </summary>
        public bool IsDisabledJob
        {
            get { return _IsDisabledJob; }
            set
            {
                if (_IsDisabledJob == value)
                    return;
                _IsDisabledJob = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #region Private Members
        private bool _IsFirstLoading;

        private Guid _JobAdId;

        private Guid _JobId;

        private bool _IsDisabledJob;
        #endregion

        /// <summary>
        /// Single view model created with the page. It is the binding context and is shared by
        /// every tap handler and by the loading code.
        /// </summary>
        JobDetailPageViewModel _viewModel = new JobDetailPageViewModel();
        public JobDetailPage()
        {
            InitializeComponent();
            this.BindingContext = _viewModel;

            // Apply tap: asks the view model for the applicant's deficiency info and opens the
            // profile editor on a tab chosen from that answer.
            var gestureRecognizerForApply = new TapGestureRecognizer();
            gestureRecognizerForApply.Tapped += async (s, e) =>
            {
                // A tap arriving while the view model reports busy is ignored, so repeated taps do
                // not start overlapping requests.
                if (!_viewModel.IsBusy)
                {
                    var currenctPageIndex = Constants.CurrentProfileTabs.Experience;
                    // Navigation happens only when the Run call yields true; otherwise the tap
                    // does nothing further.
                    if (await _viewModel.Run(_viewModel.GetApplicantDeficiencyInfo()))
                    {
                        // For a job flagged disabled, the tab depends only on
                        // HasHandicappedReasons: PreviewProfile when it is set, GeneralInfo
                        // otherwise, including when the response is null.
                        if (IsDisabledJob)
                        {
                            if (_viewModel.getApplicantDeficiencyInfoResponseModel != null && _viewModel.getApplicantDeficiencyInfoResponseModel.HasHandicappedReasons)
                                currenctPageIndex = Constants.CurrentProfileTabs.PreviewProfile;
                            else
                                currenctPageIndex = Constants.CurrentProfileTabs.GeneralInfo;
                        }
                        else
                        {
                            if (_viewModel.getApplicantDeficiencyInfoResponseModel != null && _viewModel.getApplicantDeficiencyInfoResponseModel.DeficiencyList != null)
                            {
                                // Stage 6 is checked before stage 4, so a list holding both stages
                                // 4 and 6 opens Experience; a list with neither opens
                                // PreviewProfile.
                                if (_viewModel.getApplicantDeficiencyInfoResponseModel.DeficiencyList.Any(x => x.Stage == 6))
                                    currenctPageIndex = Constants.CurrentProfileTabs.Experience;
                                else if (_viewModel.getApplicantDeficiencyInfoResponseModel.DeficiencyList.Any(x => x.Stage == 4))
                                    currenctPageIndex = Constants.CurrentProfileTabs.GeneralInfo;
                                else
                                    currenctPageIndex = Constants.CurrentProfileTabs.PreviewProfile;
                            }
                            else
                            {
                                // With no response or no deficiency list, the default Experience
                                // tab is kept.
                                currenctPageIndex = Constants.CurrentProfileTabs.Experience;
                            }
                        }
                        // The profile page is told it was opened from a job, and receives JobId
                        // and the disabled flag so it can continue the application.
                        await Navigation.PushModalAsync(new ProfileUpdatePage
                        {
                            CurrentProfileTab = currenctPageIndex,
                            FromJobPage = true,
                            JobId = JobId,
                            IsDisabledJob = IsDisabledJob
                        });
                    }
                }

            };
            stack_Apply.GestureRecognizers.Add(gestureRecognizerForApply);

            var gestureRecognizerForBack = new TapGestureRecognizer();
            // Back tap: sends the "IsPagePopuped" message before closing, so subscribers hear of
            // it while this page is still on the modal stack. The pop is not awaited.
            gestureRecognizerForBack.Tapped += (s, e) =>
            {
                MessagingCenter.Send<JobDetailPage>(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_TopBack.GestureRecognizers.Add(gestureRecognizerForBack);

            var gestureRecognizerForShare = new TapGestureRecognizer();
            // Share tap: hands the text from GenerateShareLink to the platform share sheet.
            gestureRecognizerForShare.Tapped += async (s, e) =>
            {
                await CrossShare.Current.Share(new ShareMessage
                {
                    Text = GenerateShareLink()
                });
            };
            icon_Share.GestureRecognizers.Add(gestureRecognizerForShare);
        }

        /// <summary>
        /// OnAppearing also fires when a pushed modal, such as the profile page, is closed. The
        /// IsFirstLoading check keeps the detail from being fetched and the sections from being
        /// filled a second time.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!IsFirstLoading)
            {
                IsFirstLoading = true;
                await BuildUI();
            }
        }

        /// <summary>
        /// Starts a background task that only queues the load onto the main thread. The awaited
        /// task therefore finishes once the work is queued, not when the detail has arrived.
        /// </summary>
        private async Task BuildUI()
        {
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // PrepareUI runs only when a non-null detail comes back; otherwise the page
                    // keeps its initial XAML state.
                    GetJobDetailResponseModel jobDetail = await _viewModel.Run(_viewModel.GetJobDetail(JobAdId));
                    if (jobDetail != null)
                        await PrepareUI(jobDetail);

                });
            });
        }

        /// <summary>
        /// Copies the detail into the page's views on the main thread. Sections start hidden and
        /// are shown only when their data is present. The JobAdViewType switch near the end can
        /// then override the visibility of three sections.
        /// </summary>
        private async Task PrepareUI(GetJobDetailResponseModel jobDetail)
        {
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    lbl_JobAdTitle.Text = jobDetail.JobAdTitle;
                    lbl_VirtualGroup.Text = jobDetail.VirtualGroup;
                    lbl_WorkType.Text = jobDetail.WorkType;
                    // Cities are joined with ", ", so ["A", "B"] becomes "A, B"; a null or empty
                    // list gives an empty label.
                    lbl_Cities.Text = jobDetail.Cities != null && jobDetail.Cities.Any() ? string.Join(", ", jobDetail.Cities) : string.Empty;
                    lbl_WorkingModel.Text = jobDetail.WorkingModelType;

                    // The manifesto section needs both a name and a description; if either is
                    // empty it is skipped entirely, and it stays hidden unless the view-type
                    // switch shows it.
                    if (!string.IsNullOrEmpty(jobDetail.JobADManifestoName) && !string.IsNullOrEmpty(jobDetail.JobADManifestoDescription))
                    {
                        lbl_JobAdManifestoName.Text = jobDetail.JobADManifestoName;
                        lbl_JobAdManifestoDescription.FormattedText = new FormattedString
                        {
                            Spans =
                            {
                                new Span
                                {
                                    Text = jobDetail.JobADManifestoDescription
                                }
                            }
                        };

                        // Optional detail text is appended after two blank lines, one line at a
                        // time. The first occurrence of ManifesDetailWordToLink on a line becomes
                        // a red, tappable span.
                        if (!string.IsNullOrEmpty(jobDetail.ManifesDetails))
                        {
                            var lines = jobDetail.ManifesDetails;
                            var toLink = jobDetail.ManifesDetailWordToLink;

                            lbl_JobAdManifestoDescription.FormattedText.Spans.Add(new Span { Text = Environment.NewLine });
                            lbl_JobAdManifestoDescription.FormattedText.Spans.Add(new Span { Text = Environment.NewLine });

                            foreach (var line in lines.Split('\n'))
                            {
                                var span = new Span();

                                // The same condition is tested again below to attach the tap
                                // handler and split the line. Lines without the word are added as
                                // one plain span.
                                if (!string.IsNullOrEmpty(toLink) && line.Contains(toLink))
                                {
                                    span.TextColor = Statics.WelvetoRed;
                                    span.Text = toLink;
                                }
                                else
                                {
                                    span.Text = line;
                                }

                                if (!string.IsNullOrEmpty(toLink) && line.Contains(toLink))
                                {
                                    var tapGestureRecognizerForLink = new TapGestureRecognizer();
                                    tapGestureRecognizerForLink.Tapped += (s, e1) =>
                                    {
                                        // An absolute ManifestoUrl is opened outside the app. A
                                        // URL that is set but not absolute does nothing. When no
                                        // URL is set, the manifesto title and modal content open
                                        // in PrestigeJobTheme3DetailPage instead.
                                        if (!string.IsNullOrEmpty(jobDetail.ManifestoUrl))
                                        {
                                            if (Uri.TryCreate(jobDetail.ManifestoUrl, UriKind.Absolute, out Uri manifestoUri))
                                                Device.OpenUri(manifestoUri);
                                        }
                                        else
                                            Navigation.PushModalAsync(new PrestigeJobTheme3DetailPage(jobDetail.ManifesTitle, jobDetail.ManifestoModal));

                                    };
                                    span.GestureRecognizers.Add(tapGestureRecognizerForLink);

                                    // Splits the line around the link word. For "Read our
                                    // manifesto here" with the word "manifesto", the index is 9,
                                    // giving "Read our ", then the red "manifesto", then " here".
                                    var removeLength = line.IndexOf(toLink);

                                    lbl_JobAdManifestoDescription.FormattedText.Spans.Add(new Span { Text = line.Substring(0, removeLength) });

                                    lbl_JobAdManifestoDescription.FormattedText.Spans.Add(span);

                                    // Removing the word leaves the text after it starting at the
                                    // same index, so Substring(removeLength) yields the tail. In
                                    // the example, "Read our  here" from index 9 gives " here".
                                    var removedFromString = line.Replace(toLink, "");

                                    lbl_JobAdManifestoDescription.FormattedText.Spans.Add(new Span { Text = removedFromString.Substring(removeLength) });
                                }
                                else
                                {
                                    lbl_JobAdManifestoDescription.FormattedText.Spans.Add(span);
                                }
                                lbl_JobAdManifestoDescription.FormattedText.Spans.Add(new Span { Text = Environment.NewLine });
                            }
                        }

                        stack_Manifesto.IsVisible = true;
                        lbl_JobAdManifestoName.IsVisible = true;
                    }

                    if (!string.IsNullOrEmpty(jobDetail.JobAdResponsibleName) && !string.IsNullOrEmpty(jobDetail.JobAdResponsiblePosition))
                    {
                        template_ResponsibleEmployee.ResponsibeName = jobDetail.JobAdResponsibleName;
                        template_ResponsibleEmployee.ResponsiblePosition = jobDetail.JobAdResponsiblePosition;
                        // An empty profile photo falls back to the bundled anonymoususer.png
                        // image.
                        template_ResponsibleEmployee.ResponsibleEmployeeImage = !string.IsNullOrEmpty(jobDetail.JobAdResponsibleProfilePhoto) ? jobDetail.JobAdResponsibleProfilePhoto.Base64ImagePrefix() : ImageSource.FromFile("anonymoususer.png");
                    }
                    else
                    {
                        template_ResponsibleEmployee.IsVisible = false;
                    }

                    // The requirements section needs both a title and at least one definition.
                    // Each definition becomes a bullet template in stack_Responsibilities.
                    if (!string.IsNullOrEmpty(jobDetail.JobRequirementTitle) && jobDetail.JobDefinitionList != null && jobDetail.JobDefinitionList.Any())
                    {
                        lbl_JobRequirementTitle.Text = jobDetail.JobRequirementTitle;
                        foreach (var definition in jobDetail.JobDefinitionList)
                        {
                            stack_Responsibilities.Children.Add(new JobBulletItemViewTemplate(definition));
                        }
                        stack_JobRequirementTitle.IsVisible = true;
                    }

                    // Qualifications are shown as chips built by CreateBox in the flex layout;
                    // additional bullets go into their own stack below.
                    if (jobDetail.JobQualificationsList != null && jobDetail.JobQualificationsList.Any())
                    {
                        foreach (var qualification in jobDetail.JobQualificationsList)
                        {
                            flex_Qualifications.Children.Add(CreateBox(qualification.QualificationName));
                        }
                    }

                    if (jobDetail.BulletList != null && jobDetail.BulletList.Any())
                    {
                        foreach (var bullet in jobDetail.BulletList)
                        {
                            stack_AdditionalQualifications.Children.Add(new JobBulletItemViewTemplate(bullet));
                        }
                    }

                    // Element 0 of WorkingModelTypePicture is an image file name under the site's
                    // jobworkingmodeltype folder. Element 1, when present, is shown as the
                    // caption.
                    if (jobDetail.WorkingModelTypePicture != null && jobDetail.WorkingModelTypePicture.Count() > 0)
                    {
                        stk_workmodeltype.IsVisible = true;

                        if (jobDetail.WorkingModelTypePicture.Count() > 1)
                        {
                            lbl_workmodeltype.IsVisible = true;
                            lbl_workmodeltype.Text = jobDetail.WorkingModelTypePicture[1];
                        }

                        // Scales the image height to the stack's current width in a 1140:596
                        // ratio. A width of 570 gives a height of 298.
                        img_workmodeltype.HeightRequest = (stk_workmodeltype.Width * 596) / 1140;
                        img_workmodeltype.Source = ImageSource.FromUri(new Uri(Statics.WEBURL + "/images/jobworkingmodeltype/" + jobDetail.WorkingModelTypePicture[0]));
                    }
                    else
                    {
                        stk_workmodeltype.IsVisible = false;
                    }

                    // Runs after the content blocks so it overrides the visibility they set.
                    // 861110000 shows all three sections, 861110001 hides requirements, 861110002
                    // hides manifesto and responsible employee, and any other value keeps the
                    // content-based visibility.
                    switch (jobDetail.JobAdViewType)
                    {
                        case 861110000:
                            stack_Manifesto.IsVisible = true;
                            template_ResponsibleEmployee.IsVisible = true;
                            stack_JobRequirementTitle.IsVisible = true;
                            break;
                        case 861110001:
                            stack_Manifesto.IsVisible = true;
                            template_ResponsibleEmployee.IsVisible = true;
                            stack_JobRequirementTitle.IsVisible = false;
                            break;
                        case 861110002:
                            stack_Manifesto.IsVisible = false;
                            template_ResponsibleEmployee.IsVisible = false;
                            stack_JobRequirementTitle.IsVisible = true;
                            break;
                        default:
                            break;
                    }

                    // Not awaited: the map is added later, and only if location permission is
                    // granted.
                    CheckPermission(jobDetail);

                    if (!jobDetail.IsApplied)
                        stack_Apply.IsVisible = true;

                    // Set last, so the apply handler sees the loaded value once the detail has
                    // arrived.
                    IsDisabledJob = jobDetail.ApplicationType == 2 ? true : false;
                });
            });
        }

        /// <summary>
        /// Builds a street map of the ad's cities inside stack_WhereWork and makes stack_Map
        /// visible. CitiesModelList must not be null; an empty list adds nothing. Called on the
        /// main thread from CheckPermission.
        /// </summary>
        public void GenerateMap(GetJobDetailResponseModel jobDetail)
        {
            if (jobDetail.CitiesModelList.Any())
            {
                var firstCity = jobDetail.CitiesModelList.FirstOrDefault();
                stack_Map.IsVisible = true;

                var map = new Map
                {
                    IsShowingUser = true,
                    HeightRequest = 200,

                    VerticalOptions = LayoutOptions.FillAndExpand,
                    MapType = MapType.Street,
                };

                // Entries with coordinates and a district are preferred. Only if none exist are
                // the entries with coordinates but no district used. For two cities with
                // coordinates, one with a district, only that one gets a pin.
                var result = jobDetail.CitiesModelList.Where(x => !string.IsNullOrEmpty(x.Latitude) && !string.IsNullOrEmpty(x.Longitude) && !string.IsNullOrEmpty(x.District)).ToList().Count > 0 ? true : false;
                var pins = new List<CityItemModel>();

                if (result)
                    pins = jobDetail.CitiesModelList.Where(x => !string.IsNullOrEmpty(x.Latitude) && !string.IsNullOrEmpty(x.Longitude) && !string.IsNullOrEmpty(x.District)).ToList();
                else
                    pins = jobDetail.CitiesModelList.Where(x => !string.IsNullOrEmpty(x.Latitude) && !string.IsNullOrEmpty(x.Longitude) && string.IsNullOrEmpty(x.District)).ToList();

                var latitudes = new List<double>();
                var longitudes = new List<double>();
                foreach (var pinItem in pins)
                {
                    var pin = new Pin
                    {
                        Position = new Position(Convert.ToDouble(pinItem.Latitude.Replace(".", ",").Replace("M", "")), Convert.ToDouble(pinItem.Longitude.Replace(".", ",").Replace("M", ""))),
                        Label = pinItem.Name,
                    };
                    map.Pins.Add(pin);

                    latitudes.Add(Convert.ToDouble(pinItem.Latitude.Replace(".", ",").Replace("M", "")));
                    longitudes.Add(Convert.ToDouble(pinItem.Longitude.Replace(".", ",").Replace("M", "")));
                }

                if (latitudes.Count > 0 && longitudes.Count > 0)
                {
                    var minLatitude = latitudes.Min();
                    var maxLatitude = latitudes.Max();
                    var minLongitude = longitudes.Min();
                    var maxLongitude = longitudes.Max();

                    // The map centres on the midpoint of the pins' bounding box. The radius is 0.7
                    // of the box's diagonal great-circle length, so a 100 km diagonal gives a 70
                    // km radius.
                    var centerLatitude = (minLatitude + maxLatitude) / 2;
                    var centerLongitude = (minLongitude + maxLongitude) / 2;
                    var distance = DistanceCalculation.GeoCodeCalc.CalcDistance(minLatitude, minLongitude, maxLatitude, maxLongitude, DistanceCalculation.GeoCodeCalcMeasurement.Kilometers);
                    map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(centerLatitude, centerLongitude), Xamarin.Forms.Maps.Distance.FromKilometers(distance * 0.7)));
                }

                // With one pin the diagonal is zero, so this replaces that region with a 5 km
                // radius around the pin.
                if (pins.Count == 1)
                    map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(latitudes.FirstOrDefault(), longitudes.FirstOrDefault()), Xamarin.Forms.Maps.Distance.FromKilometers(5)));

                // Clearing first means a later call replaces the map instead of stacking a second
                // one.
                stack_WhereWork.Children.Clear();
                stack_WhereWork.Children.Add(map);
            }
        }

        /// <summary>
        /// Runs on a background task and is not awaited. If LocationAlways is already granted, or
        /// is granted after the request, GenerateMap is queued on the main thread because it
        /// changes views. A refusal leaves the map hidden.
        /// </summary>
        public void CheckPermission(GetJobDetailResponseModel jobDetail)
        {
            Task.Run(async () =>
            {
                var permission = Permission.LocationAlways;
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(permission) != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                    if (results[permission] == PermissionStatus.Granted)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GenerateMap(jobDetail);
                        });
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        GenerateMap(jobDetail);
                    });
                }
            });
        }


        /// <summary>
        /// Builds one qualification chip: a gray, padded horizontal stack inside a rounded frame,
        /// holding a single-line label that truncates at the tail. The frame's right and bottom
        /// margins (15 and 10) space the chips apart in the flex layout.
        /// </summary>
        private Xamarin.Forms.View CreateBox(string text)
        {
            var stack = new StackLayout { Spacing = 0, Margin = 0, Padding = 0, };
            var frame = new Frame { Padding = 0, Margin = new Thickness(0, 0, 15, 10), HasShadow = false, CornerRadius = 5, IsClippedToBounds = true, };
            var stackFrame = new StackLayout { BackgroundColor = Statics.WelvetoWrapItemBackgroundGray, Spacing = 0, Margin = 0, Padding = new Thickness(20, 10, 20, 10), Orientation = StackOrientation.Horizontal, };
            frame.Content = stackFrame;
            var label = new Label { AutomationId = "lbl_Qualification", LineBreakMode = LineBreakMode.TailTruncation, VerticalOptions = LayoutOptions.Center, FontSize = 14, TextColor = Statics.WelvetoFontDarkGray, Text = text, };
            stackFrame.Children.Add(label);
            stack.Children.Add(frame);
            return stack;
        }


        /// <summary>
        /// The link has the form WEBURL +
        /// "/JobSearchDetail/Index?id={JobId}&amp;jobadid={JobAdId}&amp;prime=false", using the
        /// Guid values as they are when the tap happens.
        /// </summary>
        public string GenerateShareLink()
        {
            return Statics.WEBURL + "/JobSearchDetail/Index?id=" + JobId + "&jobadid=" + JobAdId + "&prime=false";
        }
        /// <summary>
        /// Pairs a map position with a distance, the same two values MapSpan.FromCenterAndRadius
        /// takes.
        /// </summary>
        public class CameraFocusData
        {
            public Position Position
            {
                get;
                set;
            }

            public Xamarin.Forms.Maps.Distance Distance
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Great-circle distance between two latitude/longitude points in degrees, using the
        /// haversine formula. It is used to size the map region.
        /// </summary>
        private class DistanceCalculation
        {
            /// <summary>
            /// Any unit other than Kilometers is computed in miles.
            /// </summary>
            public enum GeoCodeCalcMeasurement : int
            {
                Miles = 0,
                Kilometers = 1
            }
            public static class GeoCodeCalc
            {
                public const double EarthRadiusInMiles = 3956.0;
                public const double EarthRadiusInKilometers = 6367.0;

                /// <summary>
                /// Degrees to radians: 180 becomes π.
                /// </summary>
                public static double ToRadian(double val) { return (Math.PI / 180) * val; }

                /// <summary>
                /// Order matters: the result is val2 minus val1, in radians.
                /// </summary>
                public static double DiffRadian(double val1, double val2) { return ToRadian(val2) - ToRadian(val1); }

                /// <summary>
                /// Overload without a unit; it returns miles.
                /// </summary>
                public static double CalcDistance(double lat1, double lng1, double lat2, double lng2) { return CalcDistance(lat1, lng1, lat2, lng2, GeoCodeCalcMeasurement.Miles); }

                /// <summary>
                /// Example: from (0, 0) to (0, 1) in kilometres, the inner term is sin²(0.00873) ≈
                /// 7.6e-5, its root ≈ 0.00873, and 2 × 6367 × asin(0.00873) ≈ 111.1 km.
                /// </summary>
                public static double CalcDistance(double lat1, double lng1, double lat2, double lng2, GeoCodeCalcMeasurement m)
                {
                    double radius = GeoCodeCalc.EarthRadiusInMiles;
                    if (m == GeoCodeCalcMeasurement.Kilometers) { radius = GeoCodeCalc.EarthRadiusInKilometers; }
                    // Math.Min(1, …) keeps the Asin argument within its domain when rounding
                    // pushes it slightly above 1, which would otherwise give NaN for nearly
                    // opposite points.
                    return radius * 2 * Math.Asin(Math.Min(1, Math.Sqrt((Math.Pow(Math.Sin((DiffRadian(lat1, lat2)) / 2.0), 2.0) + Math.Cos(ToRadian(lat1)) * Math.Cos(ToRadian(lat2)) * Math.Pow(Math.Sin((DiffRadian(lng1, lng2)) / 2.0), 2.0)))));
                }
            }
        }
    }
}
