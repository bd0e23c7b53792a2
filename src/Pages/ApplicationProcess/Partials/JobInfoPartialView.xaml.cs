/*
 * Displays a job's summary and opens its detail page as a modal when the lbl_OpenJobDetail label
 * is tapped, using the view itself as its binding context. IsPrestigeJob picks
 * PrestigeJobDetailPage or JobDetailPage, and JobId and JobAdId are passed to whichever opens. The
 * IsPagePopuped flag blocks further pushes until either detail page sends the "IsPagePopuped"
 * message. Property setters raise change notifications only when the value actually changes.
 */
using System;
using ApplicantApp.Constants;
using ApplicantApp.Pages.Job;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.ApplicationProcess.Partials
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JobInfoPartialView : ContentView
	{
		#region Bindables
		/// <summary>
		/// Set on tap and cleared only by the "IsPagePopuped" message, so if no detail page sends
		/// it, taps stay ignored.
		/// </summary>
		bool _isPagePopuped;
		public bool IsPagePopuped
		{
			get => _isPagePopuped;
			set
			{
				if (_isPagePopuped == value)
					return;
				_isPagePopuped = value;
				base.OnPropertyChanged(nameof(IsPagePopuped));
			}
		}
		#endregion

		public JobInfoPartialView()
		{
			InitializeComponent();
			// The XAML bindings resolve against this view's own properties.
			BindingContext = this;


			TapGestureRecognizer gestureRecognizerforShares = new TapGestureRecognizer();

			gestureRecognizerforShares.Tapped += (sender, e) =>
			{
				// Ignores repeated taps while a detail page is already pushed, so rapid taps open
				// only one modal.
				if (!IsPagePopuped)
				{
					IsPagePopuped = true;
					// The page type and ids are read when the tap happens, so later property
					// changes affect the next tap.
					if (IsPrestigeJob)
						Navigation.PushModalAsync(new PrestigeJobDetailPage { JobId = JobId, JobAdId = JobAdId });
					else
						Navigation.PushModalAsync(new JobDetailPage { JobId = JobId, JobAdId = JobAdId });
				}

			};

			lbl_OpenJobDetail.GestureRecognizers.Add(gestureRecognizerforShares);


			MessagingCenter.Subscribe<PrestigeJobDetailPage>(this, "IsPagePopuped", (obj) =>
			{
				IsPagePopuped = false;
			});

			MessagingCenter.Subscribe<JobDetailPage>(this, "IsPagePopuped", (obj) =>
			{
				IsPagePopuped = false;

			});

		}

		#region Bindables
		private Guid _jobId;
		public Guid JobId
		{
			get => _jobId;
			set
			{
				if (Guid.Equals(_jobId, value))
					return;
				_jobId = value;
				base.OnPropertyChanged(nameof(JobId));
			}
		}

		private Guid _jobAdId;
		public Guid JobAdId
		{
			get => _jobAdId;
			set
			{
				if (Guid.Equals(_jobAdId, value))
					return;
				_jobAdId = value;
				base.OnPropertyChanged(nameof(JobAdId));
			}
		}

		private string _jobName;
		public string JobName
		{
			get => _jobName;
			set
			{
				if (string.Equals(_jobName, value, StringComparison.Ordinal))
					return;
				_jobName = value;
				base.OnPropertyChanged(nameof(JobName));
			}
		}

		private string _jobSubDefinition;
		public string JobSubDefinition
		{
			get => _jobSubDefinition;
			set
			{
				if (string.Equals(_jobSubDefinition, value, StringComparison.Ordinal))
					return;
				_jobSubDefinition = value;
				base.OnPropertyChanged(nameof(JobSubDefinition));
			}
		}

		private bool _isPrestigeJob;
		public bool IsPrestigeJob
		{
			get => _isPrestigeJob;
			set
			{
				if (_isPrestigeJob == value)
					return;
				_isPrestigeJob = value;
				base.OnPropertyChanged(nameof(IsPrestigeJob));
			}
		}

		public bool _isJobAdActive;
		public bool IsJobAdActive
		{
			get => _isJobAdActive;
			set
			{
				if (_isJobAdActive == value)
					return;
				_isJobAdActive = value;

				base.OnPropertyChanged(nameof(IsJobAdActive));

				// Only shows the label; setting the property to false leaves the label's current
				// visibility unchanged.
				if(IsJobAdActive)
					lbl_OpenJobDetail.IsVisible = true;

			}
		}

		#endregion

	}
}
