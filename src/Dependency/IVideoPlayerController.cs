/*
 * Contract with settable Status and Duration, plus VideoStatus, whose zero default is NotReady.
 */
using System;

namespace ApplicantApp.Dependency
{
    public interface IVideoPlayerController
    {
        VideoStatus Status { get; set; }
        TimeSpan Duration { get; set; }
    }
    public enum VideoStatus
    {
        NotReady,
        Playing,
        Paused
    }
}
