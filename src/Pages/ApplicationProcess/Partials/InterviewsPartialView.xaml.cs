/*
 * Builds the interviews and references section of an application screen from data that the view
 * model loads. OnAppearing resets the modal guard and calls BuildUI. BuildUI loads the interview
 * stage on the main thread, then fills the interview cards and the tip bullets. When the status
 * code is 210 or higher, it also sets up the references area and loads the reference rows. The
 * IsPagePopuped flag is shared by the add and edit taps and cleared by a message from the
 * reference page, so repeated taps push only one modal page. IsReadOnly is set before reference
 * rows are built, so those rows leave out edit icons.
 */
using ApplicantApp.Constants;
using ApplicantApp.Services.ApiModels.Timeline;
using ApplicantApp.ViewModels;
using ApplicantApp.ViewModels.ApplicationProcess;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Refit;
using System;
using System.Collections.Generic;
using System.Linq;
using ApplicantApp.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InterviewsPartialView : ContentView
	{
		/// <summary>
		/// Set true when a reference page is pushed. Reset in OnAppearing and by the
		/// "IsPagePopuped" message, so taps made while the page is open are ignored.
		/// </summary>
		public bool IsPagePopuped;
		InterviewsPartialViewViewModel _viewModel = new InterviewsPartialViewViewModel();
		GeneralViewModel _generalViewModel = new GeneralViewModel();
		public InterviewsPartialView()
		{
			InitializeComponent();
			BindingContext = _viewModel;
			TapGestureRecognizer tapGestureRecognizer2 = new TapGestureRecognizer();
			// Opens the reference page in create mode. ApplicationId is read when the tap happens,
			// not when the handler is attached.
			tapGestureRecognizer2.Tapped += (object sender, EventArgs e) =>
			{
				if (!IsPagePopuped)
				{
					IsPagePopuped = true;
					Navigation.PushModalAsync(new AddOrUpdateApplicantReferencePage() { ApplicationId = ApplicationId, IsCreatePage = true });
				}
			};
			stack_AddNewReference.GestureRecognizers.Add(tapGestureRecognizer2);

			// When the reference page sends "RefreshReferencesMessage", references are reloaded
			// and redrawn. If the load fails or returns null or an empty list, the rows already
			// shown stay as they are.
			MessagingCenter.Subscribe<AddOrUpdateApplicantReferencePage>(this, "RefreshReferencesMessage",
				async (AddOrUpdateApplicantReferencePage obj) =>
				 {
					 if (await _viewModel.Run(_viewModel.GetApplicantReferences(ApplicationId)) && _viewModel.ReferrerEmployees != null && _viewModel.ReferrerEmployees.Any())
					 {
						 FillReferenceDatas(_viewModel.ReferrerEmployees);
					 }
				 });
			// The reference page reports that it has closed, so the add and edit taps work again.
			MessagingCenter.Subscribe<AddOrUpdateApplicantReferencePage>(this, "IsPagePopuped", (AddOrUpdateApplicantReferencePage obj) =>
			{
				IsPagePopuped = false;
			});
		}

		public void OnAppearing()
		{
			// Clearing the guard here lets taps work again on reappearing, even if no close
			// message arrived.
			IsPagePopuped = false;
			BuildUI();
		}

		async void BuildUI()
		{
			// Loading and UI changes run inside this async lambda, so BuildUI returns before any
			// data arrives.
			Device.BeginInvokeOnMainThread(async () =>
			{
				var run = await _viewModel.Run(_viewModel.GetHorizontalInterviewStage(this.ApplicationId));
				if (run)
				{
					if (_viewModel.Definition != null)
					{
						FillInterviewsDatas(_viewModel.Definition);

						// Worked example: status 200 shows only interviews; 250 shows references
						// with edit controls; 331 also sets IsReadOnly. IsReadOnly is only ever
						// set to true here.
						var isSuccess = _viewModel.Definition.SystemStatusCode >= 210;
						if (isSuccess)
						{
							if (_viewModel.Definition.SystemStatusCode > 330)
							{
								IsReadOnly = true;
							}

							// Both the references block and its separator follow the definition's
							// IsAdReference flag.
							stack_ReferencesPart.IsVisible = _viewModel.Definition.IsAdReference;
							bw_ReferencesPart.IsVisible = _viewModel.Definition.IsAdReference;

							// Follows the same rule as the refresh message: rows are redrawn only
							// when the load succeeds and returns at least one item.
							if (await _viewModel.Run(_viewModel.GetApplicantReferences(ApplicationId)) && _viewModel.ReferrerEmployees != null && _viewModel.ReferrerEmployees.Any())
							{
								FillReferenceDatas(_viewModel.ReferrerEmployees);
							}

							// IsReadOnly was set above, before the rows were built, so those rows
							// already have no edit icon; this step only hides the add button.
							if (IsReadOnly)
							{
								frame_AddNewReference.IsVisible = false;
							}
						}
					}
				}
			});
		}

		/// <summary>
		/// Rebuilds the interview cards newest first by walking the list from the last index down.
		/// A single interview gets an unnumbered heading. Several interviews get 1-based numbers,
		/// so three interviews appear as 3, 2, 1. Revision items use the updated-details text, and
		/// missing coordinates are passed as empty strings. The four fixed tips are rebuilt
		/// afterward, and only the last one is linkable.
		/// </summary>
		private void FillInterviewsDatas(TimelineDefinitionItemModel definition)
		{
			stack_Interviews.Children.Clear();
			for (var i = definition.Interviews.Count - 1; i >= 0; i--)
			{
				var item = definition.Interviews[i];
				string interviewDetailPartialText = string.Empty;

				if (definition.Interviews.Count == 1)
				{
					interviewDetailPartialText = item.IsRevision ? AppResources.UpdatedInterviewDetails : AppResources.InterviewDetails;
				}
				else
				{
					interviewDetailPartialText = item.IsRevision ? $"{i + 1}. {AppResources.UpdatedInterviewDetails}" : $"{i + 1}. {AppResources.InterviewDetails}";
				}

				stack_Interviews.Children.Add(
					new InterviewDetailPartialView(
					ApplicationId,
					interviewDetailPartialText,
					item.InterviewDateText,
					item.Address,
					item.Longitude.HasValue ? item.Longitude.ToString() : string.Empty,
					item.Latitude.HasValue ? item.Latitude.ToString() : string.Empty,
					item.Interviewers,
					item.CollectiveInterviews)
				);
			}

			stack_BulletInfos.Children.Clear();
			stack_BulletInfos.Children.Add(PrepareBulletInfo("Görüşmen ne kadar sürecek?", "Görüşmeler en fazla bir saat sürüyor. Görüşmeden 10 dakika önce gelmende yarar var."));
			stack_BulletInfos.Children.Add(PrepareBulletInfo("Kimlerle görüşeceksin?", "Görüşmelere İnsan ve Kültür'den İşe Alım Danışmanı veya başvurduğun pozisyonun yöneticisi veya her ikisi birden katılabiliyor."));
			stack_BulletInfos.Children.Add(PrepareBulletInfo("Kaç görüşmeye katılacaksın?", "Başvurduğun pozisyona bağlı olarak birden fazla görüşmeye katılabilirsin. Daha detaylı bilgili görüşme sırasında veriyoruz."));
			stack_BulletInfos.Children.Add(PrepareBulletInfo("Görüşme için sana birkaç ipucu vermemizi ister misin?", "Görüşmede sana yardımcı olabilecek bazı ipuçlarımız var. Göz atmak için tıkla!", true));
		}

		/// <summary>
		/// Builds a grid with a 40-wide bullet column and a star-width text column. The title goes
		/// in row 0, column 1. The bullet icon and the body text share row 1, in columns 0 and 1.
		/// </summary>
		View PrepareBulletInfo(string topText,string bottomText, bool isLinkable = false)
		{
			Grid grid = new Grid()
			{
				Margin = new Thickness(0, 0, 0, 20),
				RowSpacing = 0,
				ColumnSpacing = 0,
				RowDefinitions = new RowDefinitionCollection
				{
					new RowDefinition { Height = GridLength.Auto },
				},
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition { Width = 40 },
					new ColumnDefinition { Width = GridLength.Star },
				}
			};

			var labelTop = new Label()
			{
				AutomationId = "lbl_BulletTitle",
				FontSize = 14,
				TextColor = Statics.WelvetoFontGray,
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Start,
				Margin = new Thickness(10, 0, 0, 10),
				Text = topText,
			};

			grid.Children.Add(labelTop, 1, 0);

			SvgCachedImage icBullet = new SvgCachedImage()
			{
				Source = SvgImageSource.FromFile("ak_bullet.svg"),
				Margin = new Thickness(10, 0),
				WidthRequest = 20,
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Start,
			};

			grid.Children.Add(icBullet, 0, 1);

			Label labelBottom = new Label()
			{
				AutomationId = "lbl_BulletText",
				FontSize = 16,
				TextColor = Statics.WelvetoFontDarkGray,
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Start,
				Margin = new Thickness(10, 0),
				Text = bottomText,
			};

			grid.Children.Add(labelBottom, 1, 1);

			// The link setup runs later on the main thread. The grid is therefore returned with
			// plain body text, and that text is swapped for formatted spans only if a non-empty
			// URL is configured.
			if (isLinkable)
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					var url = await _generalViewModel.GetConfigurationVariable("WEBINTERVIEWBLOGURL");
					if (!string.IsNullOrEmpty(url))
					{
						var gestureRecognizer = new TapGestureRecognizer();
						gestureRecognizer.Tapped += (s, o) =>
						{
							// Quote characters are stripped from the configured value before
							// parsing. A value that is not an absolute URI makes the tap do
							// nothing.
							if (Uri.TryCreate(url.Replace(@"""", ""), UriKind.Absolute, out Uri blogUri))
								Device.OpenUri(blogUri);
						};

						// The link word is replaced by a separator and the text is split there.
						// The text before it becomes the first span, the word becomes a red
						// tappable span, and the last piece becomes the final span. With the text
						// passed from FillInterviewsDatas, the word ends the sentence, so the
						// final span is empty.
						bottomText = bottomText.Replace("tıkla!", "|");
						var strArray = bottomText.Split('|');

						var span1 = new Span()
						{
							Text = "tıkla!",
							TextColor = Statics.WelvetoRed
						};

						span1.GestureRecognizers.Add(gestureRecognizer);

						var formattedString = new FormattedString();
						formattedString.Spans.Add(new Span() { Text = strArray.First(), TextColor = Statics.WelvetoFontDarkGray });
						formattedString.Spans.Add(span1);
						formattedString.Spans.Add(new Span() { Text = strArray.Last(), TextColor = Statics.WelvetoFontDarkGray });
						labelBottom.FormattedText = formattedString;
					}
				});
			}

			return grid;
		}

		/// <summary>
		/// Replaces every reference row with one card per item, in list order.
		/// </summary>
		private void FillReferenceDatas(List<ReferrerEmployeeItemModel> references)
		{
			stack_References.Children.Clear();
			foreach (var item in references)
			{
				stack_References.Children.Add(GenerateReferenceListViewItem(item));
			}
		}

		/// <summary>
		/// Each card is a rounded frame holding a gray stack. The first row has the full name and,
		/// unless the view is read-only, an edit icon that opens the reference page in edit mode
		/// for the item's Id, using the same pushed-page guard. The phone, company and position
		/// labels follow.
		/// </summary>
		View GenerateReferenceListViewItem(ReferrerEmployeeItemModel item)
		{
			var referanceItemFrame = new Frame { HasShadow = false, Padding = 0, IsClippedToBounds = true, Margin = new Thickness(0, 0, 0, 20), CornerRadius = 5 };
			var stack = new StackLayout() { Spacing = 0, Padding = new Thickness(10, 15), Margin = 0, BackgroundColor = Color.FromHex("#f5f5f5") };
			referanceItemFrame.Content = stack;
			var stackRow1 = new StackLayout { Spacing = 0, Padding = 0, Margin = 0, Orientation = StackOrientation.Horizontal };
			stack.Children.Add(stackRow1);
			var labelReferanceName = new Label { AutomationId = "lbl_ReferenceName", Text = item.Fullname, TextColor = Xamarin.Forms.Color.FromHex("#cc000000"), HorizontalOptions = LayoutOptions.StartAndExpand, FontSize = 16 };
			stackRow1.Children.Add(labelReferanceName);
			if (!IsReadOnly)
			{
				var imgEdit = new SvgCachedImage() { AutomationId = "img_EditReference", Source = SvgImageSource.FromFile("ic_edit.svg"), WidthRequest = 20, HeightRequest = 20 };
				stackRow1.Children.Add(imgEdit);

				var tapGestureRecognizer = new TapGestureRecognizer();
				tapGestureRecognizer.Tapped += (sender, e) =>
				{
					if (!IsPagePopuped)
					{
						IsPagePopuped = true;
						Navigation.PushModalAsync(new AddOrUpdateApplicantReferencePage() { ApplicationId = ApplicationId, ReferenceId = item.Id, IsCreatePage = false }, true);
					}
				};

				imgEdit.GestureRecognizers.Add(tapGestureRecognizer);
			}

			var labelRole = new Label { AutomationId = "lbl_ReferencePhone", FontSize = 14, TextColor = Statics.WelvetoFontGray, Text = item.CellPhoneText };
			stack.Children.Add(labelRole);

			var labelCompanyName = new Label { AutomationId = "lbl_ReferenceCompany", FontSize = 14, TextColor = Statics.WelvetoFontGray, Text = item.CompanyName };
			stack.Children.Add(labelCompanyName);

			var labelGroup = new Label { AutomationId = "lbl_ReferencePosition", FontSize = 14, TextColor = Statics.WelvetoFontGray, Text = item.Position };
			stack.Children.Add(labelGroup);

			return referanceItemFrame;
		}

		/// <summary>
		/// Raises a change notification only when the value actually changes. Tap handlers read it
		/// at tap time, so a new value affects later navigation.
		/// </summary>
		public Guid ApplicationId
		{
			get { return _applicationId; }
			set
			{
				if (_applicationId == value)
					return;
				_applicationId = value;
				OnPropertyChanged(nameof(ApplicationId));
			}
		}
		private Guid _applicationId;

		public int JourneyTypeValue
		{
			get { return _journeyTypeValue; }
			set
			{
				if (_journeyTypeValue == value)
					return;
				_journeyTypeValue = value;
				OnPropertyChanged(nameof(JourneyTypeValue));
			}
		}
		int _journeyTypeValue;

		/// <summary>
		/// Read only when a reference card is created. Changing it afterward does not add or remove
		/// edit icons on cards already shown.
		/// </summary>
		public bool IsReadOnly
		{
			get { return _isReadOnly; }
			set
			{
				if (_isReadOnly == value)
					return;
				_isReadOnly = value;
				OnPropertyChanged(nameof(IsReadOnly));
			}
		}
		bool _isReadOnly;
	}
}
