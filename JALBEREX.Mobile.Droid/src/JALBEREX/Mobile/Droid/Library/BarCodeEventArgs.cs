/*
 * Event payload that carries the raw scanned text from BarCodeBroadcastReceiver to its
 * subscribers.
 */
using System;

namespace JALBEREX.Mobile.Droid.Library
{
    public class BarCodeEventArgs : EventArgs
    {
        public string Data { get; set; }
    }
}
