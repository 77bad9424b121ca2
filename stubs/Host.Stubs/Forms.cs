// Stand-in for the host's part of Xamarin.Forms on Android (Xamarin.Forms.Platform.Android's Forms.Init):
// a headless platform with no renderer. Timers run on the thread pool, main-thread calls run inline,
// animations jump to their end, and nothing is drawn. An alert is printed and answered by the public
// static AcceptAlerts: its accept button unless a test or the start says otherwise.
// An address the app opens (a document, a phone number) is printed and kept in LastOpenedUri.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object Subscriber = new object();

        /// <summary>Whether the user answers an alert with its accept button.</summary>
        public static bool AcceptAlerts { get; set; } = true;

        /// <summary>The message of the last alert shown.</summary>
        public static string LastAlert { get; set; }

        /// <summary>The last address the app opened (a document, a phone number).</summary>
        public static Uri LastOpenedUri { get; set; }

        public static void Init()
        {
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, HeadlessResources>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, alert) =>
            {
                LastAlert = alert.Message;
                var answer = alert.Accept != null && AcceptAlerts;
                Console.WriteLine($"[alert] {alert.Title}: {alert.Message} -> {(answer ? alert.Accept : alert.Cancel)}");
                alert.SetResult(answer);
            });
        }

        /// <summary>Shows the app: every page it shows is enabled as a renderer would enable it.</summary>
        public static void LoadApplication(Application application)
        {
            application.DescendantAdded += (sender, e) => Enable(e.Element);
            Enable(application.MainPage);
        }

        static void Enable(Element element)
        {
            if (element is Page page) page.IsPlatformEnabled = true;
            if (element == null) return;
            foreach (var child in ((IElementController)element).LogicalChildren) Enable(child);
        }

        class HeadlessPlatformServices : IPlatformServices
        {
            static readonly HttpClient Http = new HttpClient();

            public bool IsInvokeRequired => false;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => action();

            public Ticker CreateTicker() => new HeadlessTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small:
                    case NamedSize.Caption: return 12;
                    case NamedSize.Medium:
                    case NamedSize.Body:
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Large: return 20;
                    case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage();

            public void OpenUriAction(Uri uri)
            {
                LastOpenedUri = uri;
                Console.WriteLine($"[open] {uri}");
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Task.Run(async () =>
                {
                    do await Task.Delay(interval);
                    while (callback());
                });
            }

            public void QuitApplication() => Console.WriteLine("[quit]");

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(new Size(Math.Max(0, view.WidthRequest), Math.Max(0, view.HeightRequest)));
        }

        /// <summary>The app's own storage (an image from an address keeps its cache there): a folder in the temp directory.</summary>
        class FolderStorage : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(Path.GetTempPath(), "SeldaLio.Storage", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }

        class HeadlessTicker : Ticker
        {
            public override bool SystemEnabled => false;

            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }

        class HeadlessDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 2340);

            public override Size ScaledScreenSize => new Size(392.7, 850.9);

            public override double ScalingFactor => 2.75;
        }

        class HeadlessResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
