/*
 * Code-behind for a modal page that adds, edits or clears an applicant's spouse (first name,
 * surname, whether the spouse works and a checkbox shown only when working). Taps on the page's
 * stacks call the view model's UpdateApplicantSpouse through Run, and on success send
 * "IsPagePopuped" and "RefreshApplicantSpouse" through MessagingCenter before popping the modal.
 * On appearing, BuildUI wires the radio and checkbox taps and picks create-mode or edit-mode
 * buttons from IsCreatePage. In edit mode, GetAndSetApplicantSpouse loads the stored values and
 * sets the SVG images to match.
 */
using ApplicantApp.ViewModels.ApplicationProcess;
using ApplicantApp.Constants;
using Xamarin.Forms;
using System.Threading.Tasks;
using ApplicantApp.Helpers;
using FFImageLoading.Svg.Forms;

namespace ApplicantApp.Pages.ApplicationProcess
{
    public partial class AddOrUpdateApplicantSpousePage : ContentPage
    {
		/// <summary>
		/// Read by BuildUI when the page first appears, so callers must set it before pushing the
		/// page for the right buttons to show.
		/// </summary>
		bool isCreatePage;
        public bool IsCreatePage
        {
            get => isCreatePage;
            set
            {
				// Skips the change notification when the value is unchanged.
				if (isCreatePage == value) return;
				isCreatePage = value;
				OnPropertyChanged("IsCreatePage");
            }
        }

        /// <summary>
        /// Created with the page and used as its BindingContext, so XAML bindings and this
        /// code-behind share one view model instance.
        /// </summary>
        private readonly AddOrUpdateApplicantSpousePageViewModel _viewModel = new AddOrUpdateApplicantSpousePageViewModel();

        public AddOrUpdateApplicantSpousePage()
        {
            InitializeComponent();
            BindingContext = _viewModel;

            // Close and Cancel both drop the modal without saving and without a refresh message.
            var tpc_close = new TapGestureRecognizer();
                tpc_close.Tapped += (sender, e) =>
                {
                    MessagingCenter.Send(this, "IsPagePopuped");
                    Navigation.PopModalAsync();
                };
            stack_Close.GestureRecognizers.Add(tpc_close);

            var tpc_cancel = new TapGestureRecognizer();
                tpc_cancel.Tapped += (sender, e) =>
                {
                    MessagingCenter.Send(this, "IsPagePopuped");
                    Navigation.PopModalAsync();
                };
            stack_Cancel.GestureRecognizers.Add(tpc_cancel);

            var tpc_add = new TapGestureRecognizer();
                // Add and Update run the same UpdateApplicantSpouse call; only which stack is
                // visible differs between create and edit mode.
                tpc_add.Tapped += async (sender, e) =>
                {
                    // RequireControl runs first so its error labels refresh on every tap, even
                    // while a save is in progress.
                    if (RequireControl() && !_viewModel.IsBusy)
                    {
                        // The page closes and asks listeners to refresh only when Run reports
                        // success; on failure the user stays on the form.
                        if (await _viewModel.Run(_viewModel.UpdateApplicantSpouse()))
                        {
                            MessagingCenter.Send(this, "IsPagePopuped");
                            MessagingCenter.Send(this, "RefreshApplicantSpouse");
                            await Navigation.PopModalAsync();
                        }
                    }
                };
            stack_Add.GestureRecognizers.Add(tpc_add);

            var tpc_update = new TapGestureRecognizer();
                tpc_update.Tapped += async (sender, e) =>
                {
                    if (RequireControl() && !_viewModel.IsBusy)
                    {
                        if (await _viewModel.Run(_viewModel.UpdateApplicantSpouse()))
                        {
                            MessagingCenter.Send(this, "IsPagePopuped");
                            MessagingCenter.Send(this, "RefreshApplicantSpouse");
                            await Navigation.PopModalAsync();
                        }
                    }
                };
            stack_Update.GestureRecognizers.Add(tpc_update);
            
            var tpc_Delete = new TapGestureRecognizer();
            // Delete is done as an update with empty names and IsSpouseWorking set to false, and
            // it skips RequireControl because the empty names would fail it.
            tpc_Delete.Tapped += async (s,e) =>
            {
                if (!_viewModel.IsBusy)
                {
                    _viewModel.SpouseName = string.Empty;
                    _viewModel.SpouseSurname = string.Empty;
                    _viewModel.IsSpouseWorking = false;

                    if (await _viewModel.Run(_viewModel.UpdateApplicantSpouse()))
                    {
                        MessagingCenter.Send(this, "IsPagePopuped");
                        MessagingCenter.Send(this, "RefreshApplicantSpouse");
                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Delete.GestureRecognizers.Add(tpc_Delete);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Also sent here so listeners learn of the close however the page leaves.
            MessagingCenter.Send(this, "IsPagePopuped");
        }

        /// <summary>
        /// Guarded by IsLoaded, so BuildUI does not rerun when the view model reports itself
        /// loaded.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!_viewModel.IsLoaded)
            {
                await BuildUI();
            }
        }

        public async Task BuildUI()
        {
            // Handler wiring, visibility changes and image updates all run on the main thread
            // because they touch controls.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Each edit reassigns the bound name through UppercaseWords so it is stored in
                // that form.
                entry_Firstname.TextChanged += (s, e) =>
                {
                    _viewModel.SpouseName = _viewModel.SpouseName.UppercaseWords();
                };

                entry_Lastname.TextChanged += (s, e) =>
                {
                    _viewModel.SpouseSurname = _viewModel.SpouseSurname.UppercaseWords();
                };

                var tpc_Working = new TapGestureRecognizer();
                    // The two radio taps set opposite images and keep IsSpouseWorking as a plain
                    // true or false, which clears the null case RequireControl rejects.
                    tpc_Working.Tapped += (sender,e) =>
                    {
                        img_Working.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                        img_NotWorking.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                        _viewModel.IsSpouseWorking = true;
                        stack_IsWelvetoEmployee.IsVisible = true;
                    };
                stack_Working.GestureRecognizers.Add(tpc_Working);

                var tpc_NotWorking = new TapGestureRecognizer();
                    tpc_NotWorking.Tapped += (sender, e) =>
                    {
                        img_Working.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                        img_NotWorking.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                        _viewModel.IsSpouseWorking = false;
                        // Hiding the checkbox leaves IsSpouseWelvetoEmployee unchanged.
                        stack_IsWelvetoEmployee.IsVisible = false;
                    };
                stack_NotWorking.GestureRecognizers.Add(tpc_NotWorking);

                var tpc_IsWelvetoEmployee = new TapGestureRecognizer();
                    tpc_IsWelvetoEmployee.Tapped += (s,e) =>
                    {
                        // The image is chosen from the value before it flips: true shows gray,
                        // while false or null shows red.
                        if (_viewModel.IsSpouseWelvetoEmployee == true)
                        {
                            img_IsWelvetoEmployee.Source = SvgImageSource.FromFile("ic_checkbox_gray.svg");
                        }
                        else
                        {
                            img_IsWelvetoEmployee.Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
                        }
                        // Comparing with true turns a nullable value into its toggle: null becomes
                        // true, true becomes false, false becomes true.
                        _viewModel.IsSpouseWelvetoEmployee = _viewModel.IsSpouseWelvetoEmployee != true;
                    };
                stack_IsWelvetoEmployee.GestureRecognizers.Add(tpc_IsWelvetoEmployee);
                
                // Create mode shows Cancel and Add; edit mode loads the stored spouse and shows
                // Delete and Update instead.
                if (IsCreatePage)
                {
                    stack_Cancel.IsVisible = true;
                    stack_Add.IsVisible = true;
                    stack_Delete.IsVisible = false;
                    stack_Update.IsVisible = false;
                }
                else
                {
                    await GetAndSetApplicantSpouse();

                    stack_Delete.IsVisible = true;
                    stack_Update.IsVisible = true;
                    stack_Cancel.IsVisible = false;
                    stack_Add.IsVisible = false;
                }
            });
        }

        public async Task GetAndSetApplicantSpouse()
        {
            // Nothing is loaded, and no images change, while the view model is busy.
            if (!_viewModel.IsBusy)
            {
                await _viewModel.RunSafe(_viewModel.GetApplicantSpouse());

                // A null IsSpouseWorking leaves both radio images and the checkbox visibility as
                // declared in the XAML.
                if (_viewModel.IsSpouseWorking != null)
                {
                    // Working shows the checkbox and fills the Working radio; not working hides it
                    // and fills the other radio, matching the tap handlers.
                    if ((bool)_viewModel.IsSpouseWorking)
                    {
                        stack_IsWelvetoEmployee.IsVisible = true;
                        img_Working.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                        img_NotWorking.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    }
                    else
                    {
                        stack_IsWelvetoEmployee.IsVisible = false;
                        img_Working.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                        img_NotWorking.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                    }
                }

                // A null IsSpouseWelvetoEmployee leaves the checkbox image as declared in the XAML.
                if (_viewModel.IsSpouseWelvetoEmployee != null)
                {
                    if ((bool)_viewModel.IsSpouseWelvetoEmployee)
                    {
                        img_IsWelvetoEmployee.Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
                    }
                    else
                    {
                        img_IsWelvetoEmployee.Source = SvgImageSource.FromFile("ic_checkbox_gray.svg");
                    }
                }
            }
        }

        #region Fonksiyonlar
        /// <summary>
        /// All three checks always run, so every error label and frame border updates in one call
        /// instead of stopping at the first failure.
        /// </summary>
        public bool RequireControl()
        {
            // Holds whether any check failed; the method returns its inverse, so true means the
            // form is valid.
            bool status = false;

            // Only null or empty text counts as missing; a name of spaces passes.
            if (string.IsNullOrEmpty(_viewModel.SpouseName))
            {
                lbl_SpouseNameError.IsVisible = true;
                frame_SpouseName.BorderColor = Statics.WelvetoRed;
                status = true;
            }
            else
            {
                lbl_SpouseNameError.IsVisible = false;
                frame_SpouseName.BorderColor = Color.Transparent;
            }

            if (string.IsNullOrEmpty(_viewModel.SpouseSurname))
            {
                lbl_SpouseSurnameError.IsVisible = true;
                frame_SpouseSurname.BorderColor = Statics.WelvetoRed;
                status = true;
            }
            else
            {
                lbl_SpouseSurnameError.IsVisible = false;
                frame_SpouseSurname.BorderColor = Color.Transparent;
            }

            // Null means neither radio was tapped or loaded; a false value passes the check.
            if (_viewModel.IsSpouseWorking == null)
            {
                lbl_SpouseWorkingError.IsVisible = true;
                status = true;
            }
            else
            {
                lbl_SpouseWorkingError.IsVisible = false;
            }

            // Example: empty name, surname filled and IsSpouseWorking false gives status true,
            // shows only the name error and returns false.
            return !status;
        }
        #endregion
    }
}
