// Stand-in for the phone platform: the services Xamarin.Forms asks of the platform (an Android phone).
using System;
using System.IO;
using System.Linq;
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
    /// What Forms.Init would install on a phone: platform services, screen info and system resources.
    /// </summary>
    internal class Platform : IPlatformServices
    {
        private static readonly HttpClient _http = new HttpClient();

        public static void Install()
        {
            Device.PlatformServices = new Platform();
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(Array.Empty<string>());
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            // Page.DisplayAlert asks the platform through this message; the alert is kept and accepted at once.
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Platform), "Xamarin.SendAlert", (page, alert) =>
            {
                Phone.Note($"Alert: {alert.Title}: {alert.Message}");
                alert.SetResult(alert.Accept != null);
            });
        }

        public bool IsInvokeRequired => !UiThread.IsCurrent;

        /// <summary>
        /// Always light here, unlike Android, where Forms reports the dark theme when the system's
        /// night mode is on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => UiThread.Post(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => UiThread.StartTimer(interval, callback);

        public Ticker CreateTicker() => new UiTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Android's text sizes in scaled pixels.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => _http.GetStreamAsync(Browser.Map(uri), cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new Store();

        /// <summary>
        /// The address is only noted, while Android would hand it to another app that can open it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Phone.Note($"Open: {uri}");

        public void QuitApplication() => Phone.Note("Quit");

        /// <summary>
        /// Nothing is drawn, so native views take no room.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        /// <summary>
        /// The app's own file store (the image cache asks for it), a folder under the temp folder.
        /// </summary>
        private class Store : IIsolatedStorageFile
        {
            private static readonly string _root = Path.Combine(Path.GetTempPath(), "lantatix-host-store");

            private static string Full(string path) => Path.Combine(_root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        /// <summary>
        /// A fixed 1080 by 1920 pixel screen at scale 3, while Android reads the metrics of the
        /// real display.
        /// </summary>
        private class PhoneInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }

        private class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// An empty dictionary, unlike Android, which fills in the built-in text styles such as
            /// the title and body styles.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// Animation ticks: a UI thread timer every 16 ms while animations run.
        /// </summary>
        private class UiTicker : Ticker
        {
            private int _run;

            protected override void EnableTimer()
            {
                var run = ++_run;
                UiThread.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (run == _run)
                        SendSignals();
                    return run == _run;
                });
            }

            protected override void DisableTimer() => _run++;
        }
    }
}
