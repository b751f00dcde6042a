using System;
using Android.App;
using Android.Content.PM;
using Android.Util;
using Intent = Android.Content.Intent;
using Uri = Android.Net.Uri;

namespace JALBEREX.Mobile.Droid
{
    [Activity(Label = "JALBEREXMobileCallbackActivity")]
    [IntentFilter(new[] { Intent.ActionView },
    Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
    DataScheme = "pscfmobile",
    DataHost = "callback")]
    public class JALBEREXMobileCallbackActivity : Activity
    {
        // Static, so subscribers must attach before the URI arrives; with no subscribers the URI
        // is dropped.
        public static event Action<string> Callbacks;

        public JALBEREXMobileCallbackActivity()
        {
            Log.Debug("JALBEREXMobileCallbackActivity", "constructing JALBEREXMobileCallbackActivity");
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Callbacks?.Invoke(this.Intent.DataString);
            Finish();
            // The main activity is SingleTask, so its existing instance is brought back rather
            // than a new one created.
            StartActivity(typeof(JALBEREXActivity));
        }
    }
}
