using System;
using Xamarin.Forms;

namespace ApplicantApp.Dependency
{
    /// <summary>
    /// A view that plays the video of its Source; the phone's renderer does the playing and
    /// reports Status and Duration back.
    /// </summary>
    public class VideoPlayer : View, IVideoPlayerController
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(VideoSource), typeof(VideoPlayer));

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoPlayer), true);

        /// <summary>
        /// Setting null stops the video.
        /// </summary>
        public VideoSource Source
        {
            get => (VideoSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public VideoStatus Status { get; set; }

        public TimeSpan Duration { get; set; }
    }

    /// <summary>
    /// Where a VideoPlayer's video comes from.
    /// </summary>
    public abstract class VideoSource : Element
    {
    }

    public class UriVideoSource : VideoSource
    {
        public string Uri { get; set; }
    }
}
