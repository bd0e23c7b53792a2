// Stand-in for Plugin.Share: hands the shared text to the host program (the device), which
// shows the share sheet.
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    public interface IShare
    {
        Task<bool> Share(ShareMessage message, ShareOptions options = null);
    }

    public class ShareMessage
    {
        public string Text { get; set; }
    }

    public class ShareOptions
    {
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static IShare Current { get; } = new ShareImplementation();

        /// <summary>
        /// Set by the host program; gets every message shared.
        /// </summary>
        public static Action<ShareMessage> Shared { get; set; }
    }

    public class ShareImplementation : IShare
    {
        /// <summary>
        /// False when no host takes the message.
        /// </summary>
        public Task<bool> Share(ShareMessage message, ShareOptions options = null)
        {
            var shared = CrossShare.Shared;
            shared?.Invoke(message);
            return Task.FromResult(shared != null);
        }
    }
}
