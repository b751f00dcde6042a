/*
 * Lets Xamarin.Forms elements be created and bound inside unit tests. Init installs these platform
 * services, a fixed device size, an empty system-resource provider and an Application before any
 * control is built. BeginInvokeOnMainThread only queues work, and nothing runs until a test calls
 * RunMainLoop, so each test decides when posted UI updates happen. Services no test needs throw
 * NotSupportedException, so any unexpected use of them fails at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace JALBEREX.Tests.Controls
{
    /// <summary>
    /// The least of a Forms platform the controls need off the device: a main loop (RunMainLoop runs what was posted
    /// to it), and an Application holding the styles the controls' XAML names.
    /// </summary>
    internal class FormsTestPlatform : IPlatformServices
    {
        public static void Init()
        {
            // Device.PlatformServices and Device.Info have to be in place before any VisualElement
            // is created.
            Device.PlatformServices = new FormsTestPlatform();
            Device.Info = new TestDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            var app = new Application();
            // Empty styles are enough, because the keys only have to resolve when the controls'
            // XAML looks them up.
            foreach (var key in new[] { "CaptionLabel", "HelperLabel" })
                app.Resources.Add(key, new Style(typeof(Label)));
            app.Resources.Add("DataEntry", new Style(typeof(Entry)));
            Application.Current = app;
        }

        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The queue is static, so it is shared by every instance and every test; work a test posts
        /// without calling RunMainLoop stays in it for the next test.
        /// </summary>
        static readonly Queue<Action> mainLoop = new Queue<Action>();

        public static void RunMainLoop()
        {
            // Runs actions in the order they were posted, including any that an action posts while
            // it runs, until the queue is empty.
            while (mainLoop.Count > 0)
                mainLoop.Dequeue()();
        }

        public void BeginInvokeOnMainThread(Action action) => mainLoop.Enqueue(action);
        public Ticker CreateTicker() => throw new NotSupportedException();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        /// <summary>
        /// Returns the input unchanged, so the same input always gives the same key.
        /// </summary>
        public string GetHash(string input) => input;
        public string GetMD5Hash(string input) => input;
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class TestDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(480, 800);
            /// <summary>
            /// With a scaling factor of 1, the scaled size and the pixel size are the same 480 by
            /// 800.
            /// </summary>
            public override Size ScaledScreenSize => PixelScreenSize;
            public override double ScalingFactor => 1;
        }
    }
}
