/*
 * Turns incoming scanner broadcast intents into a DataReceived event that carries the scanned
 * text. IntentBarCodeActivity registers this receiver and forwards each event to its own hook.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace JALBEREX.Mobile.Droid.Library
{
    public class BarCodeBroadcastReceiver : BroadcastReceiver
    {
        public event EventHandler<BarCodeEventArgs> DataReceived;

        public override void OnReceive(Context context, Intent intent)
        {
            var data = intent?.Extras?.GetString("com.symbol.datawedge.data_string");
            // The first extra key is tried first, and the generic "data" key is read only when the
            // first is absent. When neither holds a string, no event fires.
            if (data == null)
            {
                data = intent?.Extras?.GetString("data");
            }

            if (data != null)
            {
                DataReceived?.Invoke(this, new BarCodeEventArgs { Data = data });
            }
        }
    }
}
