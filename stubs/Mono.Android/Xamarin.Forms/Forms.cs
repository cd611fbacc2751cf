// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init and the
// [ExportRenderer] attribute. Init installs a headless Forms platform: the main thread is the stand-in's
// Looper, timers and the animation ticker post to it, and nothing is drawn.
using System;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AActivity = Android.App.Activity;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Page), typeof(PageRenderer))]

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices(activity);
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            // Scans the loaded assemblies' [assembly: ExportRenderer] (and [assembly: Dependency]) attributes.
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            Screen.ListenForDialogs();
        }

        sealed class AndroidPlatformServices : IPlatformServices
        {
            static readonly HttpClient http = new HttpClient();
            readonly Context activity;

            public AndroidPlatformServices(Context activity) => this.activity = activity;

            public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);

            public Ticker CreateTicker() => new LooperTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

            // Android's default text sizes, in scaled pixels.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    default: return 14;
                }
            }

            // Android has no named system colours for Forms.
            public Color GetNamedColor(string name) => Color.Default;

            public Task<System.IO.Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() =>
                throw new NotSupportedException("This headless Android stand-in keeps no image cache store.");

            public void OpenUriAction(Uri uri) => Console.WriteLine("Open in browser (no browser here): " + uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Looper.MainLooper.Post(() =>
                {
                    if (callback())
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else
                        timer.Dispose();
                }), null, interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication() => ((AActivity)activity).Finish();

            // No native views are drawn here, so they take no room.
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        }

        /// <summary>Signals animations about 60 times a second on the main thread while any runs.</summary>
        sealed class LooperTicker : Ticker
        {
            Timer timer;
            int queued;

            protected override void EnableTimer() => timer = new Timer(_ =>
            {
                if (Interlocked.Exchange(ref queued, 1) == 0)
                    Looper.MainLooper.Post(() =>
                    {
                        queued = 0;
                        SendSignals();
                    });
            }, null, 0, 16);

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        /// <summary>A phone screen of 1080 x 2340 pixels at density 2.75.</summary>
        sealed class AndroidDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 2340);

            public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 2340 / ScalingFactor);

            public override double ScalingFactor => 2.75;
        }

        /// <summary>Android's system resources for Forms: the app's XAML uses none of the device styles, so none.</summary>
        sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
