// Stand-in for Xamarin.Forms' Android platform start-up: Forms.Init gives Forms the device's
// platform services (its one UI loop, timers, ticker, sizes), its screen, system resources and
// every renderer, cell and dependency that the app's assemblies export.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Util;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportCellAttribute : HandlerAttribute
    {
        public ExportCellAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            global::Android.App.Application.Context = activity;
            // Like the Android runtime, every assembly the app ships is loaded at start, so the
            // handlers they export are found.
            var appFolder = Path.GetDirectoryName(activity.GetType().Assembly.Location);
            foreach (var file in Directory.GetFiles(appFolder, "*.dll"))
            {
                try { Assembly.LoadFrom(file); } catch (Exception) { }
            }

            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo(activity.Resources.DisplayMetrics);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute) });
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }

        private class AndroidDeviceInfo : DeviceInfo
        {
            public AndroidDeviceInfo(DisplayMetrics metrics)
            {
                PixelScreenSize = new Size(metrics.WidthPixels, metrics.HeightPixels);
                ScaledScreenSize = new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);
                ScalingFactor = metrics.Density;
            }

            public override Size PixelScreenSize { get; }
            public override Size ScaledScreenSize { get; }
            public override double ScalingFactor { get; }
        }

        private class LooperTicker : Ticker
        {
            private Timer _timer;

            protected override void EnableTimer()
            {
                _timer = new Timer(_ => Looper.MainLooper.Post(() => SendSignals(-1)), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// The app's own files in its Personal folder, where Forms keeps its image cache.
        /// </summary>
        private class AppStorage : IIsolatedStorageFile
        {
            private static string Full(string path)
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), path);
            }

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.FromResult(true);
            }

            public Task<bool> GetDirectoryExistsAsync(string path) { return Task.FromResult(Directory.Exists(Full(path))); }
            public Task<bool> GetFileExistsAsync(string path) { return Task.FromResult(File.Exists(Full(path))); }
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) { return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path)))); }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
            {
                return OpenFileAsync(path, mode, access, FileShare.None);
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }

        private class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired { get { return !Looper.MainLooper.IsCurrentThread; } }
            public OSAppTheme RequestedTheme { get { return OSAppTheme.Light; } }
            public string RuntimePlatform { get { return Device.Android; } }

            public void BeginInvokeOnMainThread(Action action)
            {
                Looper.MainLooper.Post(action);
            }

            public Ticker CreateTicker()
            {
                return new LooperTicker();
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
                using (var md5 = MD5.Create())
                {
                    var hash = new StringBuilder();
                    foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(input))) hash.Append(b.ToString("x2"));
                    return hash.ToString();
                }
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Title: return 24;
                    case NamedSize.Caption: return 12;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name)
            {
                return Color.Default;
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                return new HttpClient().GetStreamAsync(uri);
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                return new AppStorage();
            }

            public void OpenUriAction(Uri uri)
            {
                throw new NotSupportedException();
            }

            private readonly System.Collections.Generic.HashSet<Timer> _timers = new System.Collections.Generic.HashSet<Timer>();

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Looper.MainLooper.Post(() =>
                {
                    if (_timers.Contains(timer) && !callback())
                    {
                        _timers.Remove(timer);
                        timer.Dispose();
                    }
                }), null, Timeout.Infinite, Timeout.Infinite);
                _timers.Add(timer);
                timer.Change(interval, interval);
            }

            public void QuitApplication()
            {
                ((global::Android.App.Activity)Context).Finish();
            }

            /// <summary>
            /// Native views are not laid out here; text is measured at half its font size a
            /// character.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                var text = (view as Label)?.Text ?? (view as Button)?.Text ?? string.Empty;
                var fontSize = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? 14;
                var width = Math.Min(text.Length * fontSize / 2, double.IsInfinity(widthConstraint) ? double.MaxValue : widthConstraint);
                return new SizeRequest(new Size(width, fontSize * 1.2));
            }
        }
    }
}
