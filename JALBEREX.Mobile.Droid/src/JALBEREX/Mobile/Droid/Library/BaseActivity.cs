/*
 * Base Forms activity that exposes the most recently created activity through a static Instance,
 * which the update services use to launch the package installer.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Xamarin.Forms.Platform.Android;

namespace JALBEREX.Mobile.Droid.Library
{
    public class BaseActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Every OnCreate overwrites it and nothing clears it, so it holds the last activity
        /// created even after that activity is destroyed.
        /// </summary>
        public static Activity Instance { get; private set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Instance = this;
        }

        protected override void OnResume()
        {
            base.OnResume();
        }
        protected override void OnPause()
        {
            base.OnPause();
        }
    }
}
