/*
 * Drives a modal form for adding, updating or deleting a profile experience entry, with a view
 * model as binding context that holds the data and runs the save calls. The constructor wires tap
 * handlers onto layout elements. Add and update must first pass RequiredControl() and an IsBusy
 * check, while delete checks only IsBusy. Each of them closes the modal after a successful Run,
 * sending "IsPagePopuped" first. Company selection goes through a separate lookup modal whose
 * result comes back over MessagingCenter under "CompanyMessageCenter". OnAppearing builds the UI
 * once, guarded by the view model's IsLoaded flag.
 */
using ApplicantApp.ViewModels.Profile.Experience;
using ApplicantApp.Constants;
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using FFImageLoading.Svg.Forms;

namespace ApplicantApp.Pages.Profile
{
    public partial class AddOrUpdateExperiencePage : ContentPage
    {
        /// <summary>
        /// A single view model instance serves the page's whole lifetime; every handler reads and
        /// writes it, and it is also the binding context.
        /// </summary>
        AddOrUpdateExperiencePageViewModel _viewModel = new AddOrUpdateExperiencePageViewModel();
        bool evz = false;
        Guid ewa = Guid.Empty;

        public AddOrUpdateExperiencePage()
        {
            InitializeComponent();
            BindingContext = _viewModel;

            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (sender, e) =>
            {
                // The message is sent before the pop so listeners learn the modal is closing; the
                // pop itself is not awaited here or in the cancel handler.
                MessagingCenter.Send(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(tapBack);

            TapGestureRecognizer tapInsert = new TapGestureRecognizer();
            tapInsert.Tapped += async (sender, e) =>
            {
                // RequiredControl() runs first, so validation happens even while an earlier save
                // is still running; IsBusy then stops repeated taps from starting an overlapping
                // add.
                if(RequiredControl() && !_viewModel.IsBusy)
                {
                    // The page closes only when Run reports true; on false it stays open so the
                    // user can try again.
                    if(await _viewModel.Run(_viewModel.AddExperience()))
                    {
                        MessagingCenter.Send(this, "IsPagePopuped");
                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Add.GestureRecognizers.Add(tapInsert);

            TapGestureRecognizer tapUpdate = new TapGestureRecognizer();
            tapUpdate.Tapped += async (sender, e) =>
            {
                if (RequiredControl() && !_viewModel.IsBusy)
                {
                    if (await _viewModel.Run(_viewModel.UpdateExperience()))
                    {
                        MessagingCenter.Send(this, "IsPagePopuped");
                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Update.GestureRecognizers.Add(tapUpdate);

            TapGestureRecognizer tapDelete = new TapGestureRecognizer();
            tapDelete.Tapped += async (sender, e) =>
            {
                // There is no RequiredControl() check here, so deleting does not depend on the
                // form's field values.
                if (!_viewModel.IsBusy)
                {
                    if (await _viewModel.Run(_viewModel.DeleteExperience()))
                    {
                        MessagingCenter.Send(this, "IsPagePopuped");
                        await Navigation.PopModalAsync();
                    }
                }
            };
            stack_Delete.GestureRecognizers.Add(tapDelete);

            TapGestureRecognizer tapCancel = new TapGestureRecognizer();
            tapCancel.Tapped += (sender, e) =>
            {
                MessagingCenter.Send(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_Cancel.GestureRecognizers.Add(tapCancel);

            TapGestureRecognizer tapStillWorking = new TapGestureRecognizer();
            tapStillWorking.Tapped += (s, e) =>
            {
                // The icon is picked from the value before the flip below. A current true is about
                // to become false, so the gray box is shown; a current false gets the red one.
                if (_viewModel.StillWorking)
                {
                    img_StillWorking.Source = SvgImageSource.FromFile("ic_checkbox_gray.svg");
                }
                else
                {
                    img_StillWorking.Source = SvgImageSource.FromFile("ic_checkbox_red.svg");
                }
                _viewModel.StillWorking = !_viewModel.StillWorking;
                // While still working there is no end date, so its label and input are hidden;
                // toggling back shows them again.
                if (_viewModel.StillWorking)
                {
                    lbl_EndDateInfo.IsVisible = false;
                    stack_EndDate.IsVisible = false;
                }
                else
                {
                    lbl_EndDateInfo.IsVisible = true;
                    stack_EndDate.IsVisible = true;
                }
            };
            stack_StillWorking.GestureRecognizers.Add(tapStillWorking);

            #region Company Lookup
            TapGestureRecognizer tapCompanyLookup = new TapGestureRecognizer();
            tapCompanyLookup.Tapped += (sender, e) =>
            {
                // The current company is handed over as a one-item list, or an empty list when
                // none is chosen, so the lookup can show it as selected. Its fields are copied
                // into a fresh LookupItemModel rather than passing the same object.
                Navigation.PushModalAsync(new LookupSearchPage()
                {
                    AvailableLookupItems = _viewModel.SelectedCompany == null ? new List<LookupItemModel>() { } : new List<LookupItemModel>() {
                        new LookupItemModel() {
                            DisplayText = _viewModel.SelectedCompany.DisplayText,
                            IconType = _viewModel.SelectedCompany.IconType,
                            Text = _viewModel.SelectedCompany.Text,
                            Value = _viewModel.SelectedCompany.Value
                        }
                    },
                    LookupTitle = "Şirketler",
                    PlaceholderText = "Örn: Welveto",
                    LookupServiceType = LookupServiceTypes.Company,
                    MessageName = "CompanyMessageCenter",
                    MultiSelectable = false,
                    OnlyTextSupport = true,
                    MaxLength = 40
                });
            };
            frame_LookupCompany.GestureRecognizers.Add(tapCompanyLookup);

            // This listens for the lookup page's result under the same name given as MessageName
            // above, and the null source accepts it from any LookupSearchPage. Only the first item
            // is taken, in line with MultiSelectable = false.
            MessagingCenter.Subscribe<LookupSearchPage, List<LookupItemModel>>(this, "CompanyMessageCenter", (page, selection) =>
            {
                var lookupItem = selection;
                if (lookupItem != null && lookupItem.Any())
                {
                    _viewModel.SelectedCompany = lookupItem.FirstOrDefault();
                    lbl_SelectedCompany.Text = _viewModel.SelectedCompany.Text;
                    frame_LookupCompany.BorderColor = Color.Transparent;
                    lbl_CompanyError.IsVisible = false;
                }
                else
                {
                    // An empty or null result leaves any earlier SelectedCompany unchanged and
                    // only marks the field with the border colour and error text.
                    frame_LookupCompany.BorderColor = Statics.WelvetoRed;
                    lbl_CompanyError.Text = "Bu alanı doldurmalısın.";
                    lbl_CompanyError.IsVisible = true;
                }
            }, null);
            #endregion

            #region Description Focus
            // The editor's focus and blur call SetLayoutPosition with true and false, so the
            // layout follows the description editor's focus state.
            entry_editor.Focused += (s, e) =>
            {
                SetLayoutPosition(true);
            };
            entry_editor.Unfocused += (s, e) =>
            {
                SetLayoutPosition(false);
            };
            #endregion

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing can fire again, for example when a modal pushed on top, such as the
            // lookup page, is closed. The IsLoaded flag, set only after BuildUI completes, limits
            // BuildUI to the first appearance.
            if (!_viewModel.IsLoaded)
            {
                await BuildUI();  
                _viewModel.IsLoaded = true;
            }
        }
    }
}
