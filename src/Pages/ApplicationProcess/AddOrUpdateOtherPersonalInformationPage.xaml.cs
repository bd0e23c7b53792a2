/*
 * Runs a modal form where an applicant answers five questions: retired, critical illness (with a
 * description), blood group, previous conviction and mandatory duty. Taps on yes/no rows write
 * nullable flags into the view model and swap radio icons. The picker writes the chosen blood
 * group into the view model. On first appearance BuildUI wires these handlers and, in edit mode,
 * loads saved answers and mirrors them onto the icons. Add and Update validate with RequireControl
 * before saving. Delete clears every answer and sends the same update. Every successful save
 * broadcasts messages and closes the modal.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ApplicantApp.Constants;
using ApplicantApp.Controls;
using ApplicantApp.FormControls;
using ApplicantApp.Helpers;
using ApplicantApp.Models;
using ApplicantApp.ViewModels.ApplicationProcess;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddOrUpdateOtherPersonalInformationPage : ContentPage
    {
        /// <summary>
        /// Holds all form state and is the binding context. Each answer is nullable, and
        /// RequireControl treats null as unanswered.
        /// </summary>
        AddOrUpdateOtherPersonalInformationPageViewModel _viewModel = new AddOrUpdateOtherPersonalInformationPageViewModel();

		public AddOrUpdateOtherPersonalInformationPage ()
		{
			InitializeComponent ();

            BindingContext = _viewModel;

            // Close
            stack_Close.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    MessagingCenter.Send(this, "IsPagePopuped");
                    // Close and Cancel pop the modal without saving, so edited answers are dropped
                    // with the page.
                    Navigation.PopModalAsync();
                })
            });
            // Cancel
            stack_Cancel.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    MessagingCenter.Send(this, "IsPagePopuped");
                    Navigation.PopModalAsync();
                })
            });

            // Add
            stack_Add.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    // The IsBusy check stops a second tap from starting another save while one is
                    // still running. RequireControl runs first so its error labels refresh even
                    // when the page is busy.
                    if (RequireControl() && !_viewModel.IsBusy)
                    {
                        var result = await _viewModel.Run(_viewModel.UpdateApplicantOtherPersonalInformation(), true);
                        // A false result leaves the modal open with the entered answers, so the
                        // user can retry.
                        if (result)
                        {
                            MessagingCenter.Send(this, "IsPagePopuped");
                            // This refresh message goes out only after Run reports success, and it
                            // goes before the page is popped.
                            MessagingCenter.Send(this, "RefreshApplicantOtherPersonalInformation");
                            await Navigation.PopModalAsync();
                        }
                    }
                })
            });

            // Update
            stack_Update.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    // The Update handler matches the Add handler; the two differ only in which
                    // mode BuildUI makes visible.
                    if (RequireControl() && !_viewModel.IsBusy)
                    {
                        var result = await _viewModel.Run(_viewModel.UpdateApplicantOtherPersonalInformation(), true);
                        if (result)
                        {
                            MessagingCenter.Send(this, "IsPagePopuped");
                            MessagingCenter.Send(this, "RefreshApplicantOtherPersonalInformation");
                            await Navigation.PopModalAsync();
                        }
                    }
                })
            });

            // Delete
            stack_Delete.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    if (!_viewModel.IsBusy)
                    {
                        // Deleting is done by resetting every answer to unanswered and saving. It
                        // skips RequireControl, because these cleared values would fail every
                        // check.
                        _viewModel.IsRetired = null;
                        _viewModel.HasAnyCriticalIlness = null;
                        _viewModel.CriticalIlnessDescription = string.Empty;
                        _viewModel.BloodType = null;
                        _viewModel.ConvictedPreviously = null;
                        _viewModel.HasMandotaryDuty = null;

                        var result = await _viewModel.Run(_viewModel.UpdateApplicantOtherPersonalInformation(), true);
                        if (result)
                        {
                            MessagingCenter.Send(this, "IsPagePopuped");
                            MessagingCenter.Send(this, "RefreshApplicantOtherPersonalInformation");
                            await Navigation.PopModalAsync();
                        }
                    }
                })
            });
		}

        #region Events

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Also sent here so listeners learn of the close however the page leaves.
            MessagingCenter.Send(this, "IsPagePopuped");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // The blood groups are fetched on every appearance and before BuildUI. That order
            // matters because BuildUI hands the list to the picker, and the edit-mode lookup
            // searches the same list.
            await _viewModel.GetBloodGroupTypes();

            if (!_viewModel.IsLoaded)
            {
                // BuildUI adds gesture recognizers and event handlers. Each call adds another set,
                // so it is gated to when the view model is not loaded.
                await BuildUI();
            }
        }

        #endregion

        #region Methods

        public async Task BuildUI()
        {
            picker_BloodGroup.PickerSource = _viewModel.BloodGroups;

            // is retired
            stack_YesRetired.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    // In each yes/no pair the tapped option's icon turns red and its partner turns
                    // gray. The view model flag is set to match, so the icons and the saved value
                    // stay in step.
                    img_YesRetired.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                    img_NoRetired.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    _viewModel.IsRetired = true;
                })
            });

            stack_NoRetired.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    img_NoRetired.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                    img_YesRetired.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    _viewModel.IsRetired = false;
                })
            });

            // has critical ilness
            stack_YesIlness.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    img_YesIlness.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                    img_NoIlness.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    _viewModel.HasAnyCriticalIlness = true;
                    // The description field is shown only while the illness answer is yes.
                    stack_IlnessDescription.IsVisible = true;
                })
            });

            stack_NoIlness.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    img_NoIlness.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                    img_YesIlness.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    _viewModel.HasAnyCriticalIlness = false;
                    stack_IlnessDescription.IsVisible = false;
                    // Answering no also clears any typed description. A stale description is then
                    // never saved, and RequireControl no longer demands one.
                    _viewModel.CriticalIlnessDescription = string.Empty;
                })
            });

            // Illness Description
            entry_IlnessDescription.TextChanged += (s, e) =>
            {
                // Reads the bound view model value rather than the event's new text and writes it
                // back through StringHelper.UppercaseWords, so the stored description is the
                // transformed text.
                _viewModel.CriticalIlnessDescription = StringHelper.UppercaseWords(_viewModel.CriticalIlnessDescription);
            };

            // blood type
            picker_BloodGroup.PropertyChanged += (sender, e) =>
            {
                // PropertyChanged fires for any picker property, so only a non-null picker value
                // is copied. Clearing the selection leaves the previous BloodType in place.
                if ((sender as CustomPicker).GetPickerValue != null)
                {
                    PickerItemModel<int> res = (sender as CustomPicker).GetPickerValue as PickerItemModel<int>;
                    _viewModel.BloodType = res.Value;
                }
            };

            // convicted previously
            stack_YesConvicted.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    img_YesConvicted.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                    img_NoConvicted.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    _viewModel.ConvictedPreviously = true;
                })
            });
            stack_NoConvicted.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    img_NoConvicted.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                    img_YesConvicted.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    _viewModel.ConvictedPreviously = false;
                })
            });

            // has mandotary duty
            stack_YesMandatory.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    img_YesMandatory.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                    img_NoMandatory.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    _viewModel.HasMandotaryDuty = true;
                })
            });
            stack_NoMandatory.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => {
                    img_NoMandatory.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                    img_YesMandatory.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    _viewModel.HasMandotaryDuty = false;
                })
            });

            // Create mode offers Cancel and Add. Edit mode offers Delete and Update. IsCreatePage
            // must therefore be set before the first appearance.
            if (IsCreatePage)
            {
                stack_Cancel.IsVisible = true;
                stack_Add.IsVisible = true;
                stack_Delete.IsVisible = false;
                stack_Update.IsVisible = false;
            }
            else
            {
                // Loading is awaited before the edit buttons are shown, so Update and Delete
                // appear only once the saved answers are in place.
                await GetAndSetOtherPersonalInformation();

                stack_Delete.IsVisible = true;
                stack_Update.IsVisible = true;
                stack_Cancel.IsVisible = false;
                stack_Add.IsVisible = false;
            }
        }

        // Check control
        public bool RequireControl()
        {
            // Every check runs even after one fails, so all error labels are updated in one pass
            // instead of stopping at the first fault.
            bool hasError = false;

            if (_viewModel.IsRetired == null)
            {
                lbl_AreYouRetiredError.IsVisible = true;
                hasError = true;
            }
            else
            {
                lbl_AreYouRetiredError.IsVisible = false;
            }

            if (_viewModel.HasAnyCriticalIlness == null)
            {
                lbl_HasAnyCriticalIlnessError.IsVisible = true;
                hasError = true;
            }
            else
            {
                lbl_HasAnyCriticalIlnessError.IsVisible = false;

                // The description is required only for a yes answer. For example, yes with an
                // empty description is an error, while no with an empty description passes. An
                // unanswered illness question skips this check entirely.
                if (_viewModel.HasAnyCriticalIlness.Value && string.IsNullOrEmpty(_viewModel.CriticalIlnessDescription))
                {
                    lbl_IlnessDescriptionError.IsVisible = true;
                    // The red border and the label mark the description frame. The else branch
                    // resets both, so a fixed error stops showing on the next validation.
                    frame_IlnessDescription.BorderColor = Statics.WelvetoRed;
                    hasError = true;
                }
                else
                {
                    frame_IlnessDescription.BorderColor = Color.Transparent;
                    lbl_IlnessDescriptionError.IsVisible = false;
                }
            }

            if (_viewModel.BloodType == null)
            {
                lbl_BloodGroupError.IsVisible = true;
                // Marks the picker itself invalid in addition to the label, and the else branch
                // clears the mark again.
                picker_BloodGroup.PickerIsNotValid = true;
                hasError = true;
            }
            else
            {
                picker_BloodGroup.PickerIsNotValid = false;
                lbl_BloodGroupError.IsVisible = false;
            }

            if (_viewModel.ConvictedPreviously == null)
            {
                lbl_ConvictedPreviouslyError.IsVisible = true;
                hasError = true;
            }
            else
            {
                lbl_ConvictedPreviouslyError.IsVisible = false;
            }

            if (_viewModel.HasMandotaryDuty == null)
            {
                lbl_HasMandatoryDutyError.IsVisible = true;
                hasError = true;
            }
            else
            {
                lbl_HasMandatoryDutyError.IsVisible = false;
            }

            // Returns true only when no check set hasError.
            return (hasError == false) ? true : false;
        }

        public async Task GetAndSetOtherPersonalInformation()
        {
            // When the view model is busy nothing is fetched, and the icons keep their default
            // state.
            if (!_viewModel.IsBusy)
            {
                await _viewModel.GetApplicantOtherPersonalInformation();

                // Each null answer leaves its pair of icons untouched. Only answers the fetch
                // filled in are mirrored onto the radios.
                if (_viewModel.IsRetired != null)
                {
                    if(_viewModel.IsRetired.Value)
                    {
                        img_YesRetired.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                        img_NoRetired.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    }
                    else
                    {
                        img_NoRetired.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                        img_YesRetired.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    }
                }

                if (_viewModel.HasAnyCriticalIlness != null)
                {
                    if (_viewModel.HasAnyCriticalIlness.Value)
                    {
                        img_YesIlness.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                        img_NoIlness.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                        // Shows the description box for a saved yes answer, matching what tapping
                        // yes does.
                        stack_IlnessDescription.IsVisible = true;
                    }
                    else
                    {
                        img_NoIlness.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                        img_YesIlness.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                        stack_IlnessDescription.IsVisible = false;
                    }
                }

                if(_viewModel.BloodType != null)
                {
                    // Finds the picker entry whose Value equals the saved blood type. When the
                    // saved type is not in the fetched list, the selected item becomes null.
                    IPicker bloodType = _viewModel.BloodGroups.FirstOrDefault(z => (z as PickerItemModel<int>).Value == _viewModel.BloodType.Value);
                    picker_BloodGroup.SetSelectedItem = bloodType != null ? bloodType : null;
                }

                if(_viewModel.ConvictedPreviously != null)
                {
                    if (_viewModel.ConvictedPreviously.Value)
                    {
                        img_YesConvicted.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                        img_NoConvicted.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    }
                    else
                    {
                        img_NoConvicted.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                        img_YesConvicted.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    }
                }

                if (_viewModel.HasMandotaryDuty != null)
                {
                    if (_viewModel.HasMandotaryDuty.Value)
                    {
                        img_YesMandatory.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                        img_NoMandatory.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    }
                    else
                    {
                        img_NoMandatory.Source = SvgImageSource.FromFile("ic_radio_red.svg");
                        img_YesMandatory.Source = SvgImageSource.FromFile("ic_radio_gray.svg");
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only BuildUI reads this flag, so changing it after the first appearance raises a
        /// notification but does not switch the visible buttons.
        /// </summary>
        public bool IsCreatePage
        {
            get => _isCreatePage;
            set
            {
                if (_isCreatePage == value)
                    return;

                _isCreatePage = value;
                OnPropertyChanged();
            }
        }
        bool _isCreatePage;

        #endregion
    }
}
