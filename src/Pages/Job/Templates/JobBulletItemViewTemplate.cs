/*
 * Builds one bullet row: a 20x20 SVG bullet icon beside a text label. The label sits inside a
 * StackLayout. Icon and label share a one-row grid whose auto-width first column sizes to the icon
 * and whose star column gives the label the remaining width. The grid is wrapped in a horizontal
 * StackLayout whose 20-unit bottom margin spaces consecutive bullets apart.
 */
using System;
using ApplicantApp.Constants;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace ApplicantApp.Pages.Job.Templates
{
    public class JobBulletItemViewTemplate : ContentView
    {
        public JobBulletItemViewTemplate(string text)
        {
            var templateLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Padding = 0,
                Margin = new Thickness(0,0,0,20)
            };           

            // The 10-unit horizontal margin on each side plus the 20-unit width makes the
            // auto-sized first column 40 units wide.
            var imgBullet = new SvgCachedImage
            {
                Source = SvgImageSource.FromFile("ak_bullet.svg"),

                Margin = new Thickness(10, 0),
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            
            // Newlines are removed rather than replaced by spaces, so "a\nb" shows as "ab". Null
            // or empty text is passed through unchanged, which keeps Replace from being called on
            // null.
            var lbl_BulletValue = new Label()
            {
                AutomationId = "lbl_BulletValue",
                FontSize = 16,
                TextColor = Statics.WelvetoFontDarkGray,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(5, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                Text = !string.IsNullOrEmpty(text) ? text.Replace("\n", "") : text
            };

            var stack = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                Margin = 0
            };
            
            stack.Children.Add(lbl_BulletValue);
            
            var grid = new Grid
            {
                Margin = 0,
                Padding = 0
            };
            // A single auto-height row lets the row grow with the label's text.
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            
            grid.Children.Add(imgBullet, 0, 0);            
            grid.Children.Add(stack, 1, 0);

            templateLayout.Children.Add(grid);
            Content = templateLayout;

        }
    }
}
