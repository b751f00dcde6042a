/*
 * Activity base that receives barcode scans sent as broadcast intents and passes the text to the
 * overridable OnBarCodeReceived. The receiver and its filter are built once in OnCreate,
 * registered in OnResume and unregistered in OnPause, so scans arrive only while the activity is
 * in the foreground.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace JALBEREX.Mobile.Droid.Library
{
    public class IntentBarCodeActivity : BaseActivity
    {
        private BarCodeBroadcastReceiver barCodeReceiver;
        private IntentFilter barCodeFilter;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            CreateBarCodeIntentReceiver();
        }

        private void CreateBarCodeIntentReceiver()
        {
            this.barCodeReceiver = new BarCodeBroadcastReceiver();

            this.barCodeFilter = new IntentFilter();
            this.barCodeFilter.AddAction("allaria.BARCODE");
            this.barCodeFilter.AddAction("com.sunmi.scanner.ACTION_DATA_CODE_RECEIVED");
            barCodeReceiver.DataReceived += BarCodeReceiver_DataReceived;
        }

        /// <summary>
        /// No-op hook for subclasses, called with the scanned text on each matching broadcast.
        /// </summary>
        protected virtual void OnBarCodeReceived(string data)
        {
        }

        private void BarCodeReceiver_DataReceived(object sender, BarCodeEventArgs e)
        {
            OnBarCodeReceived(e.Data);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Must stay paired with the unregister call in OnPause, because Android throws when
            // asked to unregister a receiver that is not registered.
            RegisterReceiver(barCodeReceiver, barCodeFilter);
        }
        protected override void OnPause()
        {
            UnregisterReceiver(barCodeReceiver);
            base.OnPause();
        }
    }
}
