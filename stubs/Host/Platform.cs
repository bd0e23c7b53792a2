// Stand-in for the Xamarin.Forms platform (Forms.Init on a phone): the main thread, the platform
// services behind Device, the device info and the system resources.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>
    /// The phone's main (UI) thread: runs posted work one item at a time, in order.
    /// </summary>
    public sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        volatile bool running;

        public Thread Thread { get; }

        /// <summary>
        /// Run after each work item, on the main thread (the platform's reaction to it).
        /// </summary>
        public Action AfterItem { get; set; }

        public MainLoop()
        {
            Thread = new Thread(Loop) { Name = "main", IsBackground = true };
            Thread.Start();
        }

        public bool IsIdle => queue.Count == 0 && !running;

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Add((d, state));
        }

        /// <summary>
        /// Unlike the base SynchronizationContext, which runs the callback on the calling thread,
        /// this runs it on the main loop and blocks the caller until it ends, rethrowing a failure
        /// wrapped in TargetInvocationException; called on the main thread it runs at once, since
        /// waiting there would deadlock.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try { d(state); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                }, null);
                done.Wait();
            }
            if (error != null)
                throw new TargetInvocationException(error.Message, error);
        }

        /// <summary>
        /// The base class returns a new SynchronizationContext; this returns the same instance, so
        /// every copy still posts to the one main loop.
        /// </summary>
        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var item in queue.GetConsumingEnumerable())
            {
                running = true;
                // An exception of an async void handler ends here, as on a phone, but the phone
                // keeps running.
                try { item.Callback(item.State); }
                catch (Exception e) { Phone.Error(e); }
                try { AfterItem?.Invoke(); }
                catch (Exception e) { Phone.Error(e); }
                running = false;
            }
        }
    }

    /// <summary>
    /// What Device asks of the platform.
    /// </summary>
    public class PlatformServices : IPlatformServices
    {
        static readonly HashSet<Timer> timers = new HashSet<Timer>();
        readonly MainLoop main;

        public PlatformServices(MainLoop main)
        {
            this.main = main;
        }

        public string RuntimePlatform { get; set; } = Device.Android;

        public bool IsInvokeRequired => Thread.CurrentThread != main.Thread;

        /// <summary>
        /// Always Light, whatever theme the system is set to, where the real platform services
        /// report the system setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            main.Post(_ => action(), null);
        }

        public Ticker CreateTicker()
        {
            return new NoAnimationTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // Android's text sizes.
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            // The phone reaches only the local server.
            if (!uri.IsLoopback)
                throw new HttpRequestException("No network but the local server: " + uri);
            return new HttpClient().GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new AppStorage();
        }

        /// <summary>
        /// Only prints the address, where the real Android platform starts an activity to open it.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            Phone.Print("[open] " + uri.OriginalString);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                {
                    lock (timers) timers.Remove(timer);
                    timer.Dispose();
                }
            }), null, Timeout.Infinite, Timeout.Infinite);
            lock (timers) timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            Phone.Print("[quit]");
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Nothing is drawn: every native view asks for a small fixed size.
            return new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 20)));
        }
    }

    /// <summary>
    /// The app's own storage: a folder under the temporary folder.
    /// </summary>
    class AppStorage : IIsolatedStorageFile
    {
        static readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "phone-app-storage")).FullName;

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Path.Combine(root, path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path)
        {
            return Task.FromResult(Directory.Exists(Path.Combine(root, path)));
        }

        public Task<bool> GetFileExistsAsync(string path)
        {
            return Task.FromResult(File.Exists(Path.Combine(root, path)));
        }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
        {
            return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Path.Combine(root, path))));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return OpenFileAsync(path, mode, access, FileShare.Read);
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(new FileStream(Path.Combine(root, path), mode, access, share));
        }
    }

    /// <summary>
    /// Animations end at once: nothing is drawn.
    /// </summary>
    class NoAnimationTicker : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void DisableTimer()
        {
        }

        protected override void EnableTimer()
        {
        }
    }

    /// <summary>
    /// A phone's screen: 360 x 640 points at 3 pixels a point.
    /// </summary>
    class PhoneInfo : DeviceInfo
    {
        /// <summary>
        /// A fixed screen, where the real DeviceInfo reads the display: 1080 x 1920 pixels divided
        /// by the scaling factor of 3 gives the 360 x 640 scaled size.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>
    /// The platform's own styles and resources: none here.
    /// </summary>
    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}
