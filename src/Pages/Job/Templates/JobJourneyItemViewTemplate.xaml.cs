/*
 * A reusable view that binds its own XAML to five properties on itself: a title, a description, an
 * image, a url and a related blog detail. Each setter stores the new value and raises a
 * property-changed notification only when the value differs, so bound elements refresh without
 * redundant updates.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Job.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobJourneyItemViewTemplate : ContentView
    {
        private string title;
        private string description;
        private ImageSource imageSource;
        private string url;
        private string relatedJobBlogDetail;

        public JobJourneyItemViewTemplate()
        {
            InitializeComponent();
            // Making the view its own binding context lets the XAML bindings resolve against the
            // properties below rather than an outer view model.
            BindingContext = this;
        }
        public string Title
        {
            get { return title; }
            set
            {
                // Ordinal comparison is exact and case-sensitive, so "Job" replacing "job" still
                // notifies, while null replacing null does not.
                if (string.Equals(title, value, System.StringComparison.Ordinal)) return;
                title = value;
                // The property name is supplied from the calling member, so this raises the change
                // for Title.
                OnPropertyChanged();
            }
        }
        public string Description
        {
            get { return description; }
            set
            {
                if (string.Equals(description, value, System.StringComparison.Ordinal)) return;
                description = value;
                OnPropertyChanged();
            }
        }

        public ImageSource ImageSource
        {
            get { return imageSource; }
            set
            {
                // Static object.Equals accepts null on either side before deferring to the image
                // source's own equality.
                if (Equals(imageSource, value)) return;
                imageSource = value;
                OnPropertyChanged();
            }
        }

        public string Url
        {
            get { return url; }
            set
            {
                if (string.Equals(url, value, System.StringComparison.Ordinal)) return;
                url = value;
                OnPropertyChanged();
            }
        }

        public string RelatedJobBlogDetail
        {
            get { return relatedJobBlogDetail; }
            set
            {
                if (string.Equals(relatedJobBlogDetail, value, System.StringComparison.Ordinal)) return;
                relatedJobBlogDetail = value;
                OnPropertyChanged();
            }
        }
    }
}
