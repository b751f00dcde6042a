// Stands in for Xamarin.Forms.Platform.Android: Xamarin.Forms.Forms (SetFlags, Init).
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        private static readonly List<string> flags = new List<string>();

        public static void SetFlags(params string[] flags)
        {
            Forms.flags.AddRange(flags);
        }

        /// <summary>
        /// Installs the platform: the main thread, timers and the ticker (PlatformServices), the
        /// screen (Device.Info), the system styles and the store of Application.Properties.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices(activity);
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(flags);
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            DependencyService.Register<IDeserializer, Deserializer>();
        }
    }
}
