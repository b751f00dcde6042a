// Stands in for Xamarin.Forms.Platform.Android: the platform services Xamarin.Forms asks of Android
// (main thread, timers, ticker, screen, system styles, the store of Application.Properties).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly Context context;

        public AndroidPlatformServices(Context context)
        {
            this.context = context;
        }

        public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;
        /// <summary>
        /// Always Light in this stub; Xamarin.Forms on Android reports Dark when the system's night
        /// mode is on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            new Handler(Looper.MainLooper).Post(action);
        }

        public Ticker CreateTicker() => new AndroidTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Fixed sizes that ignore targetElementType and useOldSizes; Xamarin.Forms on Android
        /// derives the Micro to Large sizes from the theme's text appearances.
        /// </summary>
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

        /// <summary>
        /// Always Color.Default here, while Xamarin.Forms on Android resolves the names of its
        /// platform colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync() : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage(AppFiles.Directory);

        /// <summary>Android opens a URI by starting the activity that views it.</summary>
        public void OpenUriAction(Uri uri)
        {
            context.StartActivity(new Intent(Intent.ActionView).SetData(global::Android.Net.Uri.Parse(uri.ToString())));
        }

        /// <summary>The callback runs on the main thread every interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var handler = new Handler(Looper.MainLooper);
            Timer timer = null;
            timer = new Timer(_ => handler.Post(() =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    timer.Dispose();
                }
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            (context as global::Android.App.Activity)?.FinishAffinity();
        }

        /// <summary>No views are drawn, so a native view takes no room.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(Size.Zero);
        }
    }

    /// <summary>The animation clock: a frame every 16 ms on the main thread while animations run.</summary>
    internal sealed class AndroidTicker : Ticker
    {
        private Timer timer;

        protected override void EnableTimer()
        {
            var handler = new Handler(Looper.MainLooper);
            timer = new Timer(_ => handler.Post(() => SendSignals(-1)), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>A phone screen, 360 x 640 at density 2, held upright.</summary>
    internal sealed class AndroidDeviceInfo : DeviceInfo
    {
        public AndroidDeviceInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(720, 1280);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 2;
    }

    /// <summary>The system text styles (Device.Styles).</summary>
    internal sealed class ResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// These styles carry only a font size; Xamarin.Forms on Android builds them from the
        /// platform's text appearances, text colour included.
        /// </summary>
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = LabelStyle(24);
            resources[Device.Styles.SubtitleStyleKey] = LabelStyle(16);
            resources[Device.Styles.BodyStyleKey] = LabelStyle(14);
            resources[Device.Styles.CaptionStyleKey] = LabelStyle(12);
            resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(16);
            resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14);
            return resources;
        }

        private static Style LabelStyle(double fontSize)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
            return style;
        }
    }

    /// <summary>The app's private files folder: JALBEREX_APPDATA, or the user's local data folder.</summary>
    internal static class AppFiles
    {
        public static string Directory
        {
            get
            {
                var path = System.Environment.GetEnvironmentVariable("JALBEREX_APPDATA")
                           ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "jalberex.mobile.droid");
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>Application.Properties, kept in PropertyStore.forms in the app's files folder.</summary>
    internal sealed class Deserializer : IDeserializer
    {
        private const string PropertyStoreFile = "PropertyStore.forms";

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            return Task.Run(() =>
            {
                var path = Path.Combine(AppFiles.Directory, PropertyStoreFile);
                if (!File.Exists(path))
                {
                    return null;
                }
                try
                {
                    using (var stream = File.OpenRead(path))
                    {
                        var serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
                        return (IDictionary<string, object>)serializer.ReadObject(stream);
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"W/Xamarin.Forms PropertyStore: Exception while reading Application properties: {e.Message}");
                    return null;
                }
            });
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            properties = new Dictionary<string, object>(properties);
            return Task.Run(() =>
            {
                try
                {
                    var path = Path.Combine(AppFiles.Directory, PropertyStoreFile);
                    using (var stream = File.Create(path))
                    {
                        new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, properties);
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"W/Xamarin.Forms PropertyStore: Exception while writing Application properties: {e.Message}");
                }
            });
        }
    }

    internal sealed class IsolatedStorage : IIsolatedStorageFile
    {
        private readonly string root;

        public IsolatedStorage(string root)
        {
            this.root = root;
        }

        private string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
