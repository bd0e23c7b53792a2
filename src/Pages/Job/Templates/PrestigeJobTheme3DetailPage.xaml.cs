/*
 * Modal page that shows a title and optional HTML content in a web view and closes itself when
 * either close area is tapped. After construction it fetches a configuration value on the main
 * thread while a loading indicator is shown.
 */
using System;
using ApplicantApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Job.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrestigeJobTheme3DetailPage : ContentPage
    {
        public PrestigeJobTheme3DetailPage(string title, string content)
        {
            InitializeComponent();
            // One recognizer is shared by both close areas, so a tap on either sends the same
            // message and then pops the modal.
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                MessagingCenter.Send(this, "IsPagePopuped");
                Navigation.PopModalAsync();
            };
            stack_Close.GestureRecognizers.Add(tap);
            stack_theme3_close.GestureRecognizers.Add(tap);
            
            lbl_pageTitle.Text = title;

            // Null or empty content leaves the web view without a source.
            if (!string.IsNullOrEmpty(content))
            {
                HtmlWebViewSource html = new HtmlWebViewSource();
                // The content goes unescaped into a fixed document whose style adds 20px padding,
                // 14px Arial text and touch scrolling.
                html.Html =
                    @"<!DOCTYPE html><html><head><meta charset=""UTF-8""><meta name=""viewport"" content =""width=device-width, initial-scale=1""> <style>body{margin:0;padding:20px; font-family:arial; font-size:14px; height: auto;overflow-y: scroll;-webkit-overflow-scrolling: touch;}</style></head><body>" +
                    content + "</body></html>";
                wv_html.Source = html;
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                GeneralViewModel General = new GeneralViewModel();
                var res = await General.GetConfigurationVariable("WEBURLTHEME3");

                var pan = new TapGestureRecognizer();
                pan.Tapped += async (sender, e) =>
                {
                    // Quotes are stripped before parsing, and a value that is not an absolute URI
                    // opens nothing.
                    if (Uri.TryCreate(res.Replace("\"", ""), UriKind.Absolute, out Uri webUri))
                        Device.OpenUri(webUri);
                };

                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            });
        }
    }
}
