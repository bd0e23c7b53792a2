/*
 * Code-behind for a modal page that adds, updates or deletes one education entry. The constructor
 * binds the page to one view model and wires every tap. Level tiles set the selected education
 * level and reset the form. The school and division frames open a LookupSearchPage and get its
 * choice back through MessagingCenter. Add, update and delete run the view model's operation
 * through Run, then on success broadcast a refresh message and close the modal. OnAppearing builds
 * the UI only on the first appearance for this view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicantApp.Constants;
using ApplicantApp.ViewModels.Profile;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
    public partial class AddOrUpdateEducationPage : ContentPage
    {
        bool etm;
        Guid etn;

        bool eto;

        /// <summary>
        /// Created with the page and set as its BindingContext, so the bindings, the tap handlers
        /// and the IsLoaded flag used in OnAppearing all share this one instance for the page's
        /// lifetime.
        /// </summary>
        AddOrUpdateEducationPageViewModel _viewModel = new AddOrUpdateEducationPageViewModel();

        public AddOrUpdateEducationPage()
        {
            InitializeComponent();
            BindingContext = _viewModel;

            //CloseGesture
            var stack_CloseTapGesture = new TapGestureRecognizer();
            // Close and Cancel behave the same: tell listeners the modal is going away, then pop
            // it without awaiting. OnDisappearing sends "IsPagePopuped" again, so listeners may
            // receive it twice for one close.
            stack_CloseTapGesture.Tapped += (sender, args) =>
            {
                MessagingCenter.Send(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(stack_CloseTapGesture);

            var stack_CancelTapGesture = new TapGestureRecognizer();
            stack_CancelTapGesture.Tapped += (sender, args) =>
            {
                MessagingCenter.Send(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_Cancel.GestureRecognizers.Add(stack_CancelTapGesture);

            var stack_AddTapGesture = new TapGestureRecognizer();
            stack_AddTapGesture.Tapped += async (sender, args) =>
            {
                // RequiredControl is evaluated before IsBusy, so it still runs when the view model
                // is busy; the operation starts only when both checks pass.
                if (RequiredControl() && !_viewModel.IsBusy)
                {
                    // Run returns a bool; on false the page stays open with the user's input, and
                    // nothing is broadcast.
                    var sonuc = await _viewModel.Run(_viewModel.AddEducation());
                    if (sonuc)
                    {
                        // The refresh message goes out before the modal is popped, so the
                        // underlying page reloads its data while this one is still on the stack.
                        MessagingCenter.Send(this, "RefreshApplicantHighSchoolInformation");
                        MessagingCenter.Send(this, "IsPagePopuped");
                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Add.GestureRecognizers.Add(stack_AddTapGesture);

            var stack_UpdateTapGesture = new TapGestureRecognizer();
            stack_UpdateTapGesture.Tapped += async (sender, args) =>
            {
                if (RequiredControl() && !_viewModel.IsBusy)
                {
                    var sonuc = await _viewModel.Run(_viewModel.UpdateEducation());
                    if (sonuc)
                    {
                        MessagingCenter.Send(this, "RefreshApplicantHighSchoolInformation");
                        MessagingCenter.Send(this, "IsPagePopuped");
                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Update.GestureRecognizers.Add(stack_UpdateTapGesture);

            var stack_deleteTapGesture = new TapGestureRecognizer();
            stack_deleteTapGesture.Tapped += async (sender, args) =>
            {

                // Delete skips RequiredControl, so an entry can be removed even when the form's
                // required fields are empty; only the busy flag guards against a second tap.
                if (!_viewModel.IsBusy)
                {
                    var sonuc = await _viewModel.Run(_viewModel.DeleteEducation());
                    if (sonuc)
                    {
                        MessagingCenter.Send(this, "RefreshApplicantHighSchoolInformation");
                        MessagingCenter.Send(this, "IsPagePopuped");
                        await Navigation.PopModalAsync();
                    }
                }

            };
            stack_Delete.GestureRecognizers.Add(stack_deleteTapGesture);



            var stack_HighSchoolTapGestureTapGesture = new TapGestureRecognizer();
            stack_HighSchoolTapGestureTapGesture.Tapped += (sender, args) =>
            {
                // The level is stored first so the three calls that follow run with the new value;
                // ClearPage comes last, after the visuals and requirements are switched.
                _viewModel.SelectedEducationLevel = EducationLevels.Highschool;
                SetEducationLevelVisiualization();
                SetRequirementsForEducationLevel();
                ClearPage();
            };
            stack_HighSchool.GestureRecognizers.Add(stack_HighSchoolTapGestureTapGesture);

            var stack_PreGraduateTapGestureTapGesture = new TapGestureRecognizer();
            stack_PreGraduateTapGestureTapGesture.Tapped += (sender, args) =>
            {
                _viewModel.SelectedEducationLevel = EducationLevels.PreGraduate;
                SetEducationLevelVisiualization();
                SetRequirementsForEducationLevel();
                ClearPage();
            };
            stack_PreGraduate.GestureRecognizers.Add(stack_PreGraduateTapGestureTapGesture);

            var stack_UnderGraduateTapGestureTapGesture = new TapGestureRecognizer();
            stack_UnderGraduateTapGestureTapGesture.Tapped += (sender, args) =>
            {
                _viewModel.SelectedEducationLevel = EducationLevels.UnderGraduate;
                SetEducationLevelVisiualization();
                SetRequirementsForEducationLevel();
                ClearPage();
            };
            stack_UnderGraduate.GestureRecognizers.Add(stack_UnderGraduateTapGestureTapGesture);

            var stack_GraduateTapGestureTapGesture = new TapGestureRecognizer();
            stack_GraduateTapGestureTapGesture.Tapped += (sender, args) =>
            {
                _viewModel.SelectedEducationLevel = EducationLevels.Graduate;
                SetEducationLevelVisiualization();
                SetRequirementsForEducationLevel();
                ClearPage();
            };
            stack_Graduate.GestureRecognizers.Add(stack_GraduateTapGestureTapGesture);

            var stack_PhdTapGestureTapGesture = new TapGestureRecognizer();
            stack_PhdTapGestureTapGesture.Tapped += (sender, args) =>
            {
                _viewModel.SelectedEducationLevel = EducationLevels.Phd;
                SetEducationLevelVisiualization();
                SetRequirementsForEducationLevel();
                ClearPage();
            };
            stack_Phd.GestureRecognizers.Add(stack_PhdTapGestureTapGesture);


            //Lookup School Control TapGesture
            var frame_LookupSchoolTapGestureTapGesture = new TapGestureRecognizer();
            frame_LookupSchoolTapGestureTapGesture.Tapped += (sender, args) =>
            {
                // The lookup page is seeded with a fresh copy of the current school as a one-item
                // list, or an empty list when none is chosen, so edits there do not touch the view
                // model's instance. MessageName must equal the name subscribed to below, or the
                // choice never comes back.
                Navigation.PushModalAsync(new LookupSearchPage()
                {
                    AvailableLookupItems = _viewModel.SelectedSchool == null ? new List<LookupItemModel>() : new List<LookupItemModel> {
                        new LookupItemModel {
                            DisplayText = _viewModel.SelectedSchool.DisplayText,
                            IconType = _viewModel.SelectedSchool.IconType,
                            Text = _viewModel.SelectedSchool.Text,
                            Value = _viewModel.SelectedSchool.Value
                        }
                    },
                    LookupTitle = "Okullar",
                    PlaceholderText = "Örn: ODTÜ",
                    LookupServiceType = LookupServiceTypes.School,
                    MessageName = "SchoolMessageCenter",
                    MultiSelectable = false,
                    OnlyTextSupport = true,
                    MaxLength = 50
                });
            };

            frame_LookupSchool.GestureRecognizers.Add(frame_LookupSchoolTapGestureTapGesture);

            // Subscribed once in the constructor with this page as subscriber; the handler runs
            // each time the lookup page sends under this name.
            MessagingCenter.Subscribe<LookupSearchPage, List<LookupItemModel>>(this, "SchoolMessageCenter", (page, selection) =>
            {
                if (selection != null && selection.Any())
                {
                    // Any() has already ruled out an empty list, so this takes the first item;
                    // with MultiSelectable false only that one is kept, and any others are
                    // ignored.
                    _viewModel.SelectedSchool = selection.FirstOrDefault();
                    lbl_SelectedSchool.Text = _viewModel.SelectedSchool.Text;
                    lbl_SchoolError.IsVisible = false;
                    frame_LookupSchool.BorderColor = Color.Transparent;
                }
                else
                {
                    // A null or empty selection leaves SelectedSchool unchanged but marks the
                    // field as required with a message and a red border.
                    lbl_SchoolError.IsVisible = true;
                    lbl_SchoolError.Text = "Bu alanı doldurmalısın.";
                    frame_LookupSchool.BorderColor = Statics.WelvetoRed;
                }
            });

            //Lookup School Division Control TapGesture
            var frame_LookupDivisionTapGestureTapGesture = new TapGestureRecognizer();
            frame_LookupDivisionTapGestureTapGesture.Tapped += (sender, args) =>
            {
                // Same flow as the school lookup, using the division service and its own message
                // name so the two results cannot be mixed up.
                Navigation.PushModalAsync(new LookupSearchPage()
                {
                    AvailableLookupItems = _viewModel.SelectedSchoolDivision == null ? new List<LookupItemModel>() : new List<LookupItemModel> {
                        new LookupItemModel {
                            DisplayText = _viewModel.SelectedSchoolDivision.DisplayText,
                            IconType = _viewModel.SelectedSchoolDivision.IconType,
                            Text = _viewModel.SelectedSchoolDivision.Text,
                            Value = _viewModel.SelectedSchoolDivision.Value
                        }
                    },
                    LookupTitle = "Bölümler",
                    PlaceholderText = "Örn: Hukuk",
                    LookupServiceType = LookupServiceTypes.SchoolDivision,
                    MessageName = "SchoolDivisionMessageCenter",
                    MultiSelectable = false,
                    OnlyTextSupport = true,
                    MaxLength = 50
                });
            };

            frame_LookupDivision.GestureRecognizers.Add(frame_LookupDivisionTapGestureTapGesture);

            // Mirrors the school handler: a non-empty selection stores the first item and clears
            // the error, while null or empty shows the required-field error.
            MessagingCenter.Subscribe<LookupSearchPage, List<LookupItemModel>>(this, "SchoolDivisionMessageCenter", (page, selection) =>
            {
                if (selection != null && selection.Any())
                {
                    _viewModel.SelectedSchoolDivision = selection.FirstOrDefault();
                    lbl_SelectedSchoolDivision.Text = _viewModel.SelectedSchoolDivision.Text;
                    lbl_DivisionError.IsVisible = false;
                    frame_LookupDivision.BorderColor = Color.Transparent;
                }
                else
                {
                    lbl_DivisionError.IsVisible = true;
                    lbl_DivisionError.Text = "Bu alanı doldurmalısın.";
                    frame_LookupDivision.BorderColor = Statics.WelvetoRed;
                }
            });

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Also sent here so listeners learn of the close however the page leaves.
            MessagingCenter.Send(this, "IsPagePopuped");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing also fires when a modal pushed from here, such as LookupSearchPage,
            // closes; this guard stops BuildUI from running again on each return.
            if (!_viewModel.IsLoaded)
            {
                await BuildUI();
                // The flag is set only after BuildUI completes, so a BuildUI that throws leaves it
                // false and the next appearance tries again.
                _viewModel.IsLoaded = true;
            }
        }
    }
}
