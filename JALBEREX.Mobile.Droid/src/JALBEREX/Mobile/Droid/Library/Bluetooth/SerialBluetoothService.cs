/*
 * Exchanges ASCII text with a paired Bluetooth device over an RFCOMM socket. Connect opens the
 * socket and caches its streams, Send writes a message, and Receive polls the input stream for up
 * to one second. SendAndReceive chains these with a pause in between. The device passed to Connect
 * is remembered so Send and Receive can reconnect when a stream is unusable, which means Connect
 * must run before either of them.
 */
using System;
using Android.Bluetooth;
using JALBEREX.Common.Bluetooth;
using System.IO;
using Java.Util;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace JALBEREX.Mobile.Droid.Library.Bluetooth
{
    public class SerialBluetoothService : IBluetoothService
    {
        private Device currentDevice;
        /// <summary>
        /// Expected reply length that persists between calls. When nonzero, Receive stops as soon
        /// as that many characters are gathered; when zero, it keeps reading for the full second.
        /// </summary>
        public long MessageLenght { get; set; }

        private Stream OutputStream { get; set; }
        private Stream InputStream { get; set; }
        private BluetoothSocket Socket { get; set; }
        /// <summary>
        /// Milliseconds SendAndReceive waits between sending and reading.
        /// </summary>
        public int ReadDelay { get; set; } = 300;

        [Obsolete]
        public void Connect(Device device)
        {
            // Any previous socket is closed first, so reconnecting does not leave the old
            // connection open.
            this.Close();

            this.currentDevice = device;
            var ecoAdapter = BluetoothAdapter.DefaultAdapter;

            var ecoDevice = ecoAdapter.GetRemoteDevice(device.Address);
            var uuid = UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");

            this.Socket = ecoDevice.CreateRfcommSocketToServiceRecord(uuid);
            // Blocks until connected or throws, so the streams are assigned only after a
            // successful connection.
            this.Socket.Connect();
            this.OutputStream = Socket.OutputStream;
            this.InputStream = Socket.InputStream;
        }

        [Obsolete]
        public string Receive()
        {
            var data = string.Empty;
            if (!InputStream.CanRead)
            {
                Connect(this.currentDevice);
            }
            var inputStream = ((Android.Runtime.InputStreamInvoker)InputStream).BaseInputStream;
            var size = inputStream.Available();

            // If no bytes are waiting at this first check, Receive returns an empty string at
            // once, which is why SendAndReceive sleeps before calling it.
            if (size > 0)
            {
                var stopWatch = new Stopwatch();
                stopWatch.Start();
                byte[] buffer = new byte[size];
                do
                {
                    var available = inputStream.Available();
                    if (available > 0)
                    {
                        // The buffer is sized from the first Available count, so each read is
                        // capped at that size. Each chunk has NUL characters removed and is
                        // trimmed before it is appended.
                        var read = inputStream.Read(buffer, 0, Math.Min(available, size));
                        if (read > 0)
                        {
                            data += Encoding.ASCII.GetString(buffer, 0, read).Replace("\0", string.Empty).Trim();
                        }
                    }

                    // Example: with MessageLenght 8, the chunks "ABCD" and "EFGH\0" give
                    // "ABCDEFGH" and the loop ends early. With 0, it keeps polling until 1000 ms
                    // have elapsed.
                    if (data.Length >= this.MessageLenght && this.MessageLenght != 0)
                    {
                        break;
                    }
                }
                while (stopWatch.ElapsedMilliseconds < 1000);
            }

            return data;
        }

        [Obsolete]
        public void Send(string message) 
        {
            byte[] command = Encoding.ASCII.GetBytes(message);
            if (!OutputStream.CanWrite) 
            {
                this.Connect(this.currentDevice);
            }
            OutputStream.Write(command, 0, command.Length);
        }

        [Obsolete]
        public List<Device> GetDevices()
        {
            var adapter = BluetoothAdapter.DefaultAdapter;
            // Lists only bonded (paired) devices, each mapped to a name and address.
            return adapter.BondedDevices.Select(d => new Device
            {
                Name = d.Name,
                Address = d.Address,
            }).ToList();
        }

        [Obsolete]
        public string SendAndReceive(string message, long? lenght = null)
        {
            // A null length keeps the value set by an earlier call.
            if (lenght != null)
            {
                this.MessageLenght = (long)lenght;
            }

            this.Send(message);

            Thread.Sleep(this.ReadDelay);
            return this.Receive();
        }

        public void Close()
        {
            try
            {
                this.Socket?.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
