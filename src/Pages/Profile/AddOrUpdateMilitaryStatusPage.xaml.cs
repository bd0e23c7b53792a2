/*
 * Edits an applicant's military status in a modal page: it loads the saved status, a month and a
 * year into three pickers and sends the choices back through the view model. The first OnAppearing
 * fills the pickers and then attaches change handlers that copy each pick into the view model. The
 * Update tap validates those picks, runs the update and closes the page only when the update
 * succeeds. Close, Cancel and a successful Update all send the same "IsPagePopuped" message before
 * popping the modal.
 */
using ApplicantApp.Constants;
using ApplicantApp.ViewModels.Profile;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Profile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddOrUpdateMilitaryStatusPage : ContentPage
	{
		/// <summary>
		/// Created with the page and used as its binding context, so the tap handlers, picker
		/// handlers and validation all read and write the same selections.
		/// </summary>
		AddOrUpdateMilitaryStatusPageViewModel _viewModel = new AddOrUpdateMilitaryStatusPageViewModel();

		public AddOrUpdateMilitaryStatusPage()
		{
			InitializeComponent();
			BindingContext = _viewModel;

			TapGestureRecognizer closeTapGestureRecognizer = new TapGestureRecognizer();
			closeTapGestureRecognizer.Tapped += (sender, e) => {
				// The message goes out before the pop, so any subscriber hears of the close first.
				MessagingCenter.Send(this, "IsPagePopuped");
				Navigation.PopModalAsync();
			};
			stack_Close.GestureRecognizers.Add(closeTapGestureRecognizer);

			TapGestureRecognizer cancelTapGestureRecognizer = new TapGestureRecognizer();
			cancelTapGestureRecognizer.Tapped += (sender, e) => {
				MessagingCenter.Send(this, "IsPagePopuped");
				Navigation.PopModalAsync();
			};
			stack_Cancel.GestureRecognizers.Add(cancelTapGestureRecognizer);

			TapGestureRecognizer updateTapGestureRecognizer = new TapGestureRecognizer();
			updateTapGestureRecognizer.Tapped += async (sender, e) => {
				// Validation runs before the busy check, so error labels update even on a tap that
				// starts no update.
				if (RequiredControl())
				{
					if (!_viewModel.IsBusy)
					{
						// Run's result decides the outcome: on false the page stays open with the
						// user's picks kept.
						var isSuccess = await _viewModel.Run(_viewModel.UpdateMilitaryStatus());
						if (isSuccess)
						{
							MessagingCenter.Send(this, "IsPagePopuped");
							await Navigation.PopModalAsync();
						}
					}
				}
			};
			stack_Update.GestureRecognizers.Add(updateTapGestureRecognizer);
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			// OnAppearing fires each time the page becomes visible; without the flag, the load
			// would repeat and each picker handler would be attached again, running once more per
			// change.
			if (!_viewModel.IsLoaded)
			{
				await BuildUI();
				_viewModel.IsLoaded = true;
			}
		}

		private async Task BuildUI()
		{
			await Task.Run(() =>
			{
				// BeginInvokeOnMainThread only queues this block, so the awaited Task.Run can
				// finish before the block has run.
				Device.BeginInvokeOnMainThread(async () =>
				{
					await GetAndSetMilitaryStatus();

					// Handlers are attached only after the saved values are applied, so those
					// initial selections do not pass through them.
					picker_MilitaryStatus.PropertyChanged += (sender, e) => {
						if ((sender as FormControls.CustomPicker).GetPickerValue != null)
						{
							Models.PickerItemModel<MilitaryStatus> selectedPickerItem = (sender as FormControls.CustomPicker).GetPickerValue as Models.PickerItemModel<MilitaryStatus>;
							_viewModel.SelectedMilitaryStatus = selectedPickerItem.Value;

							// The month and year pickers sit in this container and are shown only
							// for Delayed.
							if (selectedPickerItem.Value == MilitaryStatus.Delayed)
								stack_MilitaryDelayedContainer.IsVisible = true;
							else
								stack_MilitaryDelayedContainer.IsVisible = false;
						}
					};

					picker_Month.PropertyChanged += (sender, e) => {
						if ((sender as FormControls.CustomPicker).GetPickerValue != null)
						{
							Models.PickerItemModel<int> selectedPickerItem = (sender as FormControls.CustomPicker).GetPickerValue as Models.PickerItemModel<int>;
							_viewModel.SelectedMonth = selectedPickerItem.Value;
						}
					};

					picker_Year.PropertyChanged += (sender, e) => {
						if ((sender as FormControls.CustomPicker).GetPickerValue != null)
						{
							Models.PickerItemModel<int> selectedPickerItem = (sender as FormControls.CustomPicker).GetPickerValue as Models.PickerItemModel<int>;
							_viewModel.SelectedYear = selectedPickerItem.Value;
						}
					};
				});
			});
		}

		private async Task GetAndSetMilitaryStatus()
		{
			if (!_viewModel.IsBusy)
			{
				await _viewModel.RunSafe(_viewModel.GetMilitaryStatus());

				// Each saved field is applied only when it has a value; the matching picker item
				// is found by its Value, and FirstOrDefault gives null if no item matches.
				if (_viewModel.ApplicantMilitaryStatus.MilitaryStatus != null)
				{
					_viewModel.SelectedMilitaryStatus = (MilitaryStatus)_viewModel.ApplicantMilitaryStatus.MilitaryStatus.Value;
					picker_MilitaryStatus.SetSelectedItem = _viewModel.MilitaryStatuses.FirstOrDefault(z => (z as Models.PickerItemModel<MilitaryStatus>).Value == _viewModel.SelectedMilitaryStatus);

					if (_viewModel.SelectedMilitaryStatus == MilitaryStatus.Delayed)
						stack_MilitaryDelayedContainer.IsVisible = true;
					else
						stack_MilitaryDelayedContainer.IsVisible = false;
				}

				if (_viewModel.ApplicantMilitaryStatus.MilitaryDelayMonth != null)
				{
					_viewModel.SelectedMonth = _viewModel.ApplicantMilitaryStatus.MilitaryDelayMonth.Value;
					picker_Month.SetSelectedItem = _viewModel.Months.FirstOrDefault(z => (z as Models.PickerItemModel<int>).Value == _viewModel.SelectedMonth);
				}

				if (_viewModel.ApplicantMilitaryStatus.MilitaryDelayYear != null)
				{
					_viewModel.SelectedYear = _viewModel.ApplicantMilitaryStatus.MilitaryDelayYear.Value;
					picker_Year.SetSelectedItem = _viewModel.Years.FirstOrDefault(z => (z as Models.PickerItemModel<int>).Value == _viewModel.SelectedYear);
				}
			}
		}

		/// <summary>
		/// Returns true when nothing is missing. Month and year are required only for Delayed, and
		/// they share one error label. For example, with Delayed, a month and no year, the month
		/// check hides the label, then the year check shows it again, and the result is false.
		/// </summary>
		private bool RequiredControl()
		{
			bool hasAnyError = false;

			if (_viewModel.SelectedMilitaryStatus == null)
			{
				picker_MilitaryStatus.PickerIsNotValid = true;
				lbl_MilitaryStatusError.Text = "Bu alanı doldurmalısın.";
				lbl_MilitaryStatusError.IsVisible = true;
				hasAnyError = true;
			}
			else
			{
				picker_MilitaryStatus.PickerIsNotValid = false;
				lbl_MilitaryStatusError.Text = string.Empty;
				lbl_MilitaryStatusError.IsVisible = false;
			}

			// For any status other than Delayed, month and year are not checked.
			if (_viewModel.SelectedMilitaryStatus != null)
			{
				if (_viewModel.SelectedMilitaryStatus.Value == MilitaryStatus.Delayed)
				{
					if (_viewModel.SelectedMonth == null)
					{
						picker_Month.PickerIsNotValid = true;
						lbl_DelayedError.Text = "Bu alanı doldurmalısın.";
						lbl_DelayedError.IsVisible = true;
						hasAnyError = true;
					}
					else
					{
						picker_Month.PickerIsNotValid = false;
						lbl_DelayedError.Text = string.Empty;
						lbl_DelayedError.IsVisible = false;
					}

					if (_viewModel.SelectedYear == null)
					{
						picker_Year.PickerIsNotValid = true;
						lbl_DelayedError.Text = "Bu alanı doldurmalısın.";
						lbl_DelayedError.IsVisible = true;
						hasAnyError = true;
					}
					else
					{
						picker_Year.PickerIsNotValid = false;
						// The error stays while the month is missing.
						if (_viewModel.SelectedMonth != null)
						{
							lbl_DelayedError.Text = string.Empty;
							lbl_DelayedError.IsVisible = false;
						}
					}
				}
			}

			return hasAnyError == false;
		}
	}
}
