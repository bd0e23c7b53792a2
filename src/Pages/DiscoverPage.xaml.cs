/*
 * Fills the discover screen each time it appears: a career-portal link, shown only when the WEBURL
 * configuration value is non-empty, and a blog card built from the primary blog entry, with a
 * fixed image, text and address when that entry is null. The work is queued onto the main thread
 * behind a loading dialog, and the finally block hides that dialog again. On leaving, the page
 * sends an "IsPagePopuped" message through MessagingCenter.
 */
using ApplicantApp.Helpers;
using ApplicantApp.Services.ApiModels.Blog;
using ApplicantApp.ViewModels;
using ApplicantApp.ViewModels.Blog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ApplicantApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiscoverPage : ContentPage
    {
        /// <summary>
        /// Only its IsBusy flag and configuration lookup are used here; one instance lives as long
        /// as the page.
        /// </summary>
        private GeneralViewModel _viewModel = new GeneralViewModel();

        public DiscoverPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The returned task completes once the UI work is queued on the main thread, not when
            // loading finishes.
            await BuildUI();
        }

        public async Task BuildUI()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // When the view model reports busy, nothing is rebuilt and no loading dialog is
                // shown.
                if (!_viewModel.IsBusy)
                {
                    UserDialogs.Instance.ShowLoading();
                    try
                    {

                    // An empty or null result leaves GotoCareerPortal with whatever visibility it
                    // already had.
                    string url = await _viewModel.GetConfigurationVariable("WEBURL");

                    if (!string.IsNullOrEmpty(url))
                    {
                        GotoCareerPortal.IsVisible = true;

                        TapGestureRecognizer gr = new TapGestureRecognizer();
                        gr.Tapped += async (sender, e) =>
                        {
                            // Double quotes are removed before building the Uri, so a
                            // configuration value that arrives wrapped in quotes still parses. A
                            // value that is still not an absolute URI is not opened.
                            if (Uri.TryCreate(url.Replace("\"", ""), UriKind.Absolute, out Uri webUri))
                                Device.OpenUri(webUri);
                        };

                        // Clearing first keeps one handler per element, because every appearance
                        // runs this again; otherwise a tap would open the page once per earlier
                        // appearance.
                        this.GotoCareerPortal.GestureRecognizers.Clear();
                        this.GotoCareerPortal.GestureRecognizers.Add(gr);
                    }

                    BlogPageViewModel viewModel = new BlogPageViewModel();
                    // A null result selects the fallback card in the else branch below.
                    BlogResponseModel primeBlog = await viewModel.Run(viewModel.GetPrimaryBlogPicture());

                    if (primeBlog != null)
                    {
                        ImageSource imageSource = null;

                        // FromStream takes a factory, so the Base64 text is decoded into a new
                        // stream each time the image is loaded. An empty Picture falls back to the
                        // bundled file.
                        if (!string.IsNullOrEmpty(primeBlog.Picture))
                        {
                            imageSource = ImageSource.FromStream(
                                () => new MemoryStream(StringHelper.FromBase64String(primeBlog.Picture)));
                        }
                        else
                        {
                            imageSource = ImageSource.FromFile("blog_gorsel.jpg");
                        }

                        img_blog.Source = imageSource;
                        // The card is hidden when Url is empty, but the title, text and image are
                        // still set.
                        GotoBlog.IsVisible = !string.IsNullOrEmpty(primeBlog.Url);
                        lbl_blog_title.Text = primeBlog.Title;
                        lbl_blog_text.Text = primeBlog.Text;

                        TapGestureRecognizer gr = new TapGestureRecognizer();
                        gr.Tapped += async (sender, e) =>
                        {
                            if (Uri.TryCreate(primeBlog.Url.Replace("\"", ""), UriKind.Absolute, out Uri blogUri))
                                Device.OpenUri(blogUri);
                        };

                        this.GotoBlog.GestureRecognizers.Clear();
                        this.GotoBlog.GestureRecognizers.Add(gr);
                    }
                    else
                    {
                        // Fallback content keeps the card visible and tappable when no primary
                        // blog comes back.
                        ImageSource imageSource = null;
                        imageSource = ImageSource.FromFile("blog_gorsel.jpg");

                        img_blog.Source = imageSource;
                        GotoBlog.IsVisible = true;
                        lbl_blog_title.Text = "Blog";
                        lbl_blog_text.Text = "Kariyerin için faydalı içerikleri burada bulabilirsin.";

                        TapGestureRecognizer gr = new TapGestureRecognizer();
                        gr.Tapped += async (sender, e) =>
                        {
                            // This fixed address is opened without the quote stripping used for
                            // configured values.
                            Device.OpenUri(new Uri("https://careers.example/Blog"));
                        };

                        this.GotoBlog.GestureRecognizers.Clear();
                        this.GotoBlog.GestureRecognizers.Add(gr);
                    }

                    }
                    catch (Exception ex)
                    {
                        // Failures are only written to debug output; fields set before the
                        // exception keep their new values.
                        System.Diagnostics.Debug.WriteLine(ex);
                    }
                    finally
                    {
                        // Runs whether or not an awaited call above throws.
                        UserDialogs.Instance.HideLoading();
                    }
                }
            });

        }

        protected override void OnDisappearing()
        {
            // base.OnDisappearing is not called; the message carries the page itself as sender.
            MessagingCenter.Send(this, "IsPagePopuped");
        }
    }
}
