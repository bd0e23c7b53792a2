/*
 * Runs a modal job-filter screen. Tap handlers wired in the constructor flip the student,
 * new-graduate and professional flags, pick a city and open a work-area sub-page, keeping the view
 * model and the matching icons, colors and labels in step. Applying sends a JobFilter through
 * MessagingCenter and closes the modal; closing without applying sends only the "IsPagePopuped"
 * notice. On the first appearance the city list is loaded and PrepareUI merges the page's preset
 * properties into the view model, with existing view-model flags and city winning. Work-area
 * choices come back from WorkAreaSearchPage as messages, and IsPagePopuped keeps that sub-page
 * from being pushed twice.
 */
using ApplicantApp.Constants;
using ApplicantApp.Models;
using ApplicantApp.ViewModels.Job;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using System.Collections.Generic;

namespace ApplicantApp.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobSearchPage : ContentPage
    {
        /// <summary>
        /// Guards against stacking WorkAreaSearchPage. It is set true when that page is pushed and
        /// false again only when that page sends its "IsPagePopuped" message.
        /// </summary>
        private bool isPagePopuped;
        public bool IsPagePopuped { get => isPagePopuped; set { if (isPagePopuped == value) return; isPagePopuped = value; OnPropertyChanged(nameof(IsPagePopuped)); } }

        /// <summary>
        /// Holds all filter state for the lifetime of this page instance. The same object is the
        /// BindingContext, so bindings and the handlers below read and write one set of values.
        /// </summary>
        private JobSearchPageViewModel _viewModel = new JobSearchPageViewModel();

        public JobSearchPage()
        {
            InitializeComponent();
            BindingContext = _viewModel;

            // Closing sends the same "IsPagePopuped" message as applying but no JobFilter, so
            // subscribers get no new filter. The pop is not awaited.
            var closePageGesture = new TapGestureRecognizer();
            closePageGesture.Tapped += (sender, e) =>
            {
                MessagingCenter.Send<JobSearchPage>(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(closePageGesture);

            var applyFilter = new TapGestureRecognizer();
            applyFilter.Tapped += (sender, e) =>
            {
                MessagingCenter.Send<JobSearchPage>(this, "IsPagePopuped");
                // Only flags that are true are sent, and a false or null flag becomes null. For
                // example, IsStudent false gives JobFilter.IsStudent null, so the message does not
                // tell unchecked apart from never touched. CityId is null when the Guid.Empty
                // picker item was chosen.
                MessagingCenter.Send<JobSearchPage, JobFilter>(this, "JobFilterMessageCenter", 
                    new JobFilter {
                        CityId = _viewModel.SelectedCity,
                        IsNewGraduate = _viewModel.IsNewGraduate == true ? _viewModel.IsNewGraduate : default(bool?),
                        IsProfessional = _viewModel.IsProfessional == true ? _viewModel.IsProfessional : default(bool?),
                        IsStudent = _viewModel.IsStudent == true ? _viewModel.IsStudent : default(bool?),
                        WorkAreas = _viewModel.SelectedWorkAreas
                    });
                Navigation.PopModalAsync();
            };
            stack_ApplyFilter.GestureRecognizers.Add(applyFilter);

            // Resets each flag to null rather than false and repaints its icon to the off state,
            // then resets the city and the work areas.
            var clearFilter = new TapGestureRecognizer();
            clearFilter.Tapped += async (sender, e) =>
            {
                _viewModel.IsStudent = default(bool?);
                circle_Student.Color = Color.FromHex("#f5f5f5");
                img_Student.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("student_off.svg");

                _viewModel.IsNewGraduate = default(bool?);
                circle_NewGraduate.Color = Color.FromHex("#f5f5f5");
                img_NewGraduate.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("fresh_graduate_off.svg");

                _viewModel.IsProfessional = default(bool?);
                circle_Professional.Color = Color.FromHex("#f5f5f5");
                img_Professional.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("professional_off.svg");

                // SelectedCity is cleared before the index change. Setting SelectedIndex raises
                // SelectedIndexChanged when the index differs, and that handler then writes item
                // 0's value, or null for Guid.Empty, into SelectedCity and its text into the city
                // label.
                _viewModel.SelectedCity = default(Guid?);
                picker_City.SelectedIndex = 0;

                // Uses a new empty list rather than null, so applying after a clear sends an empty
                // WorkAreas list.
                _viewModel.SelectedWorkAreas = new List<LookupItemModel>();
                lbl_SelectedWorkArea.Text = "Tüm İş Alanları";
            };
            lbl_Clear.GestureRecognizers.Add(clearFilter);

            var changeIsStudentIcon = new TapGestureRecognizer();
            changeIsStudentIcon.Tapped += async (sender, e) =>
            {
                // A null flag is first made false so the negation below has a value. The sequence
                // is null → false → true on the first tap, then true ↔ false on later taps, so the
                // null branch of the next line is not reached.
                if (_viewModel.IsStudent == null)
                    _viewModel.IsStudent = false;

                _viewModel.IsStudent = _viewModel.IsStudent == null ? null : (bool?)!_viewModel.IsStudent;

                // The circle color and image follow the new value: the red fill and the _on image
                // when true, the grey fill and the _off image otherwise.
                if (_viewModel.IsStudent == true)
                {
                    circle_Student.Color = Statics.WelvetoRed;
                    img_Student.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("student_on.svg");
                }
                else
                {
                    circle_Student.Color = Color.FromHex("#f5f5f5");
                    img_Student.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("student_off.svg");
                }
            };
            stack_Student.GestureRecognizers.Add(changeIsStudentIcon);

            var changeIsNewGraduateIcon = new TapGestureRecognizer();
            changeIsNewGraduateIcon.Tapped += async (sender, e) =>
            {
                // Same three-state toggle as the student flag: a null flag becomes true on the
                // first tap.
                if (_viewModel.IsNewGraduate == null)
                    _viewModel.IsNewGraduate = false;

                _viewModel.IsNewGraduate = _viewModel.IsNewGraduate == null ? null : (bool?)!_viewModel.IsNewGraduate;

                if (_viewModel.IsNewGraduate == true)
                {
                    circle_NewGraduate.Color = Statics.WelvetoRed;
                    img_NewGraduate.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("fresh_graduate_on.svg");
                }
                else
                {
                    circle_NewGraduate.Color = Color.FromHex("#f5f5f5");
                    img_NewGraduate.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("fresh_graduate_off.svg");
                }
            };
            stack_NewGraduate.GestureRecognizers.Add(changeIsNewGraduateIcon);

            var changeIsProfessionalIcon = new TapGestureRecognizer();
            changeIsProfessionalIcon.Tapped += async (sender, e) =>
            {
                // Same three-state toggle as the student flag: a null flag becomes true on the
                // first tap.
                if (_viewModel.IsProfessional == null)
                    _viewModel.IsProfessional = false;

                _viewModel.IsProfessional = _viewModel.IsProfessional == null ? null : (bool?)!_viewModel.IsProfessional;

                if (_viewModel.IsProfessional == true)
                {
                    circle_Professional.Color = Statics.WelvetoRed;
                    img_Professional.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("professional_on.svg");
                }
                else
                {
                    circle_Professional.Color = Color.FromHex("#f5f5f5");
                    img_Professional.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("professional_off.svg");
                }
            };
            stack_Professional.GestureRecognizers.Add(changeIsProfessionalIcon);

            var focus_City = new TapGestureRecognizer();
            focus_City.Tapped += (sender, e) =>
            {
                // Tapping anywhere on the city frame opens the picker by focusing it.
                picker_City.Focus();
            };
            frame_City.GestureRecognizers.Add(focus_City);

            picker_City.SelectedIndexChanged += (sender, e) =>
            {
                // Runs both for user picks and for code that sets SelectedIndex or SelectedItem,
                // as the clear handler and PrepareUI do. The label always shows the picked text,
                // and the Guid.Empty item clears SelectedCity instead of storing an empty id. A
                // null selection changes nothing.
                var selectedPicker = (sender as Picker).SelectedItem as PickerItemModel<Guid>;

                if (selectedPicker != null)
                {
                    lbl_CityText.Text = selectedPicker.Text;

                    if (selectedPicker.Value == Guid.Empty)
                    {
                        _viewModel.SelectedCity = default(Guid?);
                        return;
                    }

                    _viewModel.SelectedCity = selectedPicker.Value;
                }
            };

            var gotoWorkAreas = new TapGestureRecognizer();
            gotoWorkAreas.Tapped += (sender, e) =>
            {
                // Repeated taps cannot push a second sub-page until WorkAreaSearchPage reports
                // back. The current selection list is handed over as AvailableWorkAreas.
                if (IsPagePopuped == false)
                {
                    IsPagePopuped = true;
                    Navigation.PushModalAsync(new WorkAreaSearchPage { AvailableWorkAreas = _viewModel.SelectedWorkAreas });
                }
            };
            frame_WorkArea.GestureRecognizers.Add(gotoWorkAreas);

            // Replaces the selection with whatever list the sub-page sends, null included. A null
            // or empty list shows the default label text; otherwise the DisplayText values are
            // joined with commas, so items A and B show "A, B".
            MessagingCenter.Subscribe<WorkAreaSearchPage, List<LookupItemModel>>(this, "WorkAreaMessageCenter", (page, selection) =>
            {
                _viewModel.SelectedWorkAreas = selection;

                if (selection != null && selection.Any())
                    lbl_SelectedWorkArea.Text = String.Join(", ", _viewModel.SelectedWorkAreas.Select(z => z.DisplayText));
                else
                    lbl_SelectedWorkArea.Text = "Tüm İş Alanları";
            });

            // Resets the guard so frame_WorkArea can open the sub-page again.
            MessagingCenter.Subscribe<WorkAreaSearchPage>(this, "IsPagePopuped", (WorkAreaSearchPage obj) =>
                IsPagePopuped = false);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // IsLoaded makes the city load and PrepareUI run only on the first appearance. Later
            // appearances keep the current choices untouched.
            if (!_viewModel.IsLoaded)
            {
                await BuildUI();
                _viewModel.IsLoaded = true;
            }
        }

        private async System.Threading.Tasks.Task BuildUI()
        {
            // Task.Run here only queues the work onto the main thread through
            // BeginInvokeOnMainThread. The awaited task finishes once that work is queued, before
            // GetCities has returned, so IsLoaded in OnAppearing is set before the picker is
            // filled.
            await System.Threading.Tasks.Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Cities must be loaded before the picker source is set and before PrepareUI,
                    // which looks CityId up in Cities.
                    await _viewModel.RunSafe(_viewModel.GetCities(), true);

                    picker_City.ItemsSource = _viewModel.Cities;

                    PrepareUI();
                });
            });
        }

        private void PrepareUI()
        {
            // A flag already in the view model wins over the page's preset, and the preset only
            // fills a null. For example, a null view-model value with a preset IsStudent of true
            // becomes true.
            _viewModel.IsStudent = _viewModel.IsStudent != null ? _viewModel.IsStudent : IsStudent;
            _viewModel.IsNewGraduate = _viewModel.IsNewGraduate != null ? _viewModel.IsNewGraduate : IsNewGraduate;
            _viewModel.IsProfessional = _viewModel.IsProfessional != null ? _viewModel.IsProfessional : IsProfessional;

            // Icons are repainted only when the preset property itself is non-null. A null preset
            // leaves the icon unchanged even if the view model already holds a value.
            if (IsStudent != null)
            {
                if (_viewModel.IsStudent == true)
                {
                    circle_Student.Color = Statics.WelvetoRed;
                    img_Student.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("student_on.svg");
                }
                else
                {
                    circle_Student.Color = Color.FromHex("#f5f5f5");
                    img_Student.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("student_off.svg");
                }
            }

            if (IsNewGraduate != null)
            {
                if (_viewModel.IsNewGraduate == true)
                {
                    circle_NewGraduate.Color = Statics.WelvetoRed;
                    img_NewGraduate.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("fresh_graduate_on.svg");
                }
                else
                {
                    circle_NewGraduate.Color = Color.FromHex("#f5f5f5");
                    img_NewGraduate.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("fresh_graduate_off.svg");
                }
            }

            if (IsProfessional != null)
            {
                if (_viewModel.IsProfessional == true)
                {
                    circle_Professional.Color = Statics.WelvetoRed;
                    img_Professional.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("professional_on.svg");
                }
                else
                {
                    circle_Professional.Color = Color.FromHex("#f5f5f5");
                    img_Professional.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("professional_off.svg");
                }
            }

            // The city label is filled from the matching picker item. If CityId is not in Cities,
            // the label keeps its current text.
            if (CityId != null)
            {
                // An existing SelectedCity is kept, as with the flags. Setting SelectedItem below
                // raises SelectedIndexChanged when the index changes, and that handler then stores
                // the matching item's value in SelectedCity.
                _viewModel.SelectedCity = _viewModel.SelectedCity != null ? _viewModel.SelectedCity : CityId;
                picker_City.SelectedItem = _viewModel.Cities.FirstOrDefault(z => (z as PickerItemModel<Guid>).Value.Equals(CityId));
                lbl_CityText.Text = _viewModel.Cities.FirstOrDefault(z => (z as PickerItemModel<Guid>).Value.Equals(CityId))?.Text ?? lbl_CityText.Text;
            }

            // Unlike the flags and the city, a non-null WorkAreas preset always overwrites the
            // view-model selection. An empty preset shows the default label text.
            if (this.WorkAreas != null)
            { 
                _viewModel.SelectedWorkAreas = WorkAreas;

                if (_viewModel.SelectedWorkAreas != null && _viewModel.SelectedWorkAreas.Any())
                    lbl_SelectedWorkArea.Text = String.Join(", ", _viewModel.SelectedWorkAreas.Select(z => z.DisplayText));
                else
                    lbl_SelectedWorkArea.Text = "Tüm İş Alanları";
            }
        }

        /// <summary>
        /// Preset flags, city and work areas are read only by PrepareUI, which merges them into the
        /// view model on the first appearance. Each setter ignores an equal value and otherwise
        /// raises PropertyChanged.
        /// </summary>
        private bool? isStudent;
        public bool? IsStudent
        {
            get { return isStudent; }
            set
            {
                if (isStudent == value)
                    return;

                isStudent = value;
                OnPropertyChanged(nameof(IsStudent));
            }
        }

        private bool? isNewGraduate;
        /// <summary>
        /// Preset for the new-graduate flag; a null value leaves that icon untouched in PrepareUI.
        /// </summary>
        public bool? IsNewGraduate
        {
            get { return isNewGraduate; }
            set
            {
                if (isNewGraduate == value)
                    return;

                isNewGraduate = value;
                OnPropertyChanged(nameof(IsNewGraduate));
            }
        }

        private bool? isProfessional;
        /// <summary>
        /// Preset for the professional flag; a null value leaves that icon untouched in PrepareUI.
        /// </summary>
        public bool? IsProfessional
        {
            get { return isProfessional; }
            set
            {
                if (isProfessional == value)
                    return;

                isProfessional = value;
                OnPropertyChanged(nameof(IsProfessional));
            }
        }

        private Guid? cityId;
        /// <summary>
        /// Matched against each picker item's Value by Guid equality; null skips the city step of
        /// PrepareUI.
        /// </summary>
        public Guid? CityId
        {
            get { return cityId; }
            set
            {
                if (cityId == value)
                    return;

                cityId = value;
                OnPropertyChanged(nameof(CityId));
            }
        }

        private List<LookupItemModel> workAreas;
        /// <summary>
        /// The setter compares lists by reference, so assigning a different list with the same
        /// items still raises PropertyChanged.
        /// </summary>
        public List<LookupItemModel> WorkAreas
        {
            get { return workAreas; }
            set
            {
                if (workAreas == value)
                    return;

                workAreas = value;
                OnPropertyChanged(nameof(WorkAreas));
            }
        }
    }
}
