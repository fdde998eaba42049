// The phone's platform layer for Xamarin.Forms: one main thread with a work queue, timers, the animation
// ticker, device info and system resources -- what a phone's Xamarin.Forms platform provides to the app.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>The main (UI) thread: runs posted work in order; it is quiet when nothing is queued or running,
    /// no HTTP request is in flight, no animation runs and no work arrived for a moment.</summary>
    public class MainThread : SynchronizationContext
    {
        const int SettleMs = 250;
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        int busy;                       // queued + running work items
        long lastWork = Environment.TickCount64;
        public bool Animating;          // set by the ticker
        public Action<Exception> Crashed;

        public MainThread()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var work in queue.GetConsumingEnumerable())
            {
                try { work(); }
                catch (Exception e) { Crashed?.Invoke(e); }
                finally { lastWork = Environment.TickCount64; Interlocked.Decrement(ref busy); }
            }
        }

        /// <summary>Set when another app has started in this process: as on a phone, the old one runs no more.</summary>
        public bool Retired;

        public void Post(Action work)
        {
            if (Retired) return;
            Interlocked.Increment(ref busy);
            lastWork = Environment.TickCount64;
            Interlocked.Exchange(ref HttpWatch.Unread, 0);   // after busy: whoever sees the answer read sees this work
            queue.Add(work);
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs work on the main thread and waits for it; what it throws is a crash, as any main-thread work.</summary>
        public void Invoke(Action work)
        {
            if (IsCurrent) { work(); return; }
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { work(); } finally { done.Set(); } });
                done.Wait();
            }
        }

        // Read in this order: an answer marks itself unread before it leaves InFlight, and Post counts its work as busy
        // before it marks the answer read.
        public bool Quiet => HttpWatch.InFlight == 0
                             && (HttpWatch.Unread == 0 || Environment.TickCount64 - HttpWatch.AnsweredAt >= 2000)
                             && busy == 0 && !Animating && Environment.TickCount64 - lastWork >= SettleMs;

        public void WaitQuiet()
        {
            while (!Quiet) Thread.Sleep(20);
        }
    }

    /// <summary>Counts HTTP requests in flight (from HttpClient's own telemetry, the "System.Net.Http" event source), so
    /// the screen waits for answers. A request is in flight until HttpClient has read its answer's body (RequestStop
    /// comes after that; the handler's diagnostics stop at the headers, and a body read under load could outlast the
    /// settle time). An answer counts as read once work reaches the main thread after it (or 2 s have passed).</summary>
    class HttpWatch : EventListener
    {
        public static int InFlight, Unread;
        public static long AnsweredAt;
        static HttpWatch installed;
        public static void Install() => installed = installed ?? new HttpWatch();
        protected override void OnEventSourceCreated(EventSource source)
        {
            if (source.Name == "System.Net.Http") EnableEvents(source, EventLevel.Informational);
        }
        protected override void OnEventWritten(EventWrittenEventArgs e)
        {
            if (e.EventName == "RequestStart") Interlocked.Increment(ref InFlight);
            else if (e.EventName == "RequestStop")
            {
                AnsweredAt = Environment.TickCount64;
                Interlocked.Exchange(ref Unread, 1);
                Interlocked.Decrement(ref InFlight);
            }
        }
    }

    /// <summary>Animation ticker: while animations run, posts a frame to the main thread every 16 ms.</summary>
    class PhoneTicker : Ticker
    {
        readonly MainThread main;
        Timer timer;
        public PhoneTicker(MainThread main) { this.main = main; }
        protected override void EnableTimer()
        {
            main.Animating = true;
            timer = new Timer(_ => main.Post(() => SendSignals()), null, 16, 16);
        }
        protected override void DisableTimer()
        {
            timer?.Dispose();
            main.Animating = false;
        }
    }

    class PhoneServices : IPlatformServices
    {
        readonly MainThread main;
        public PhoneServices(MainThread main) { this.main = main; }
        public Action<Uri> OpenUri;

        public bool IsInvokeRequired => !main.IsCurrent;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => main.Post(action);
        public Ticker CreateTicker() => new PhoneTicker(main);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public Color GetNamedColor(string name) => Color.Default;
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
        public void OpenUriAction(Uri uri) => OpenUri(uri);
        public void QuitApplication() => Environment.Exit(0);

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: case NamedSize.Subtitle: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Header: return 18;
                case NamedSize.Title: return 22;
                default: return 14;
            }
        }

        readonly HashSet<Timer> timers = new HashSet<Timer>();   // keeps running timers from being collected

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => main.Post(() =>
            {
                if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else lock (timers) { timers.Remove(timer); timer.Dispose(); }
            }), null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            lock (timers) timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }
    }

    /// <summary>The app's own storage (Xamarin.Forms keeps its image cache there): a folder under the user's local data.</summary>
    class AppStorage : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NorraLix", "storage");
        static string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTime(Full(path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    class PhoneInfo : DeviceInfo
    {
        public PhoneInfo() { CurrentOrientation = DeviceOrientation.Portrait; }
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class PhoneResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
