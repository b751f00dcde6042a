// Stands in for Mono.Android: Android.Bluetooth, Android.Media, Android.Net and
// AndroidX.Core.Content.FileProvider.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;

namespace Android.Bluetooth
{
    /// <summary>
    /// The Bluetooth adapter. This machine has no radio: no device is paired, and a socket to any
    /// address fails to connect.
    /// </summary>
    public class BluetoothAdapter : Java.Lang.Object
    {
        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        public ICollection<BluetoothDevice> BondedDevices => new List<BluetoothDevice>();

        public BluetoothDevice GetRemoteDevice(string address)
        {
            return new BluetoothDevice(address);
        }
    }

    public class BluetoothDevice : Java.Lang.Object
    {
        internal BluetoothDevice(string address)
        {
            Address = address;
        }

        public string Name { get; }
        public string Address { get; }

        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid)
        {
            return new BluetoothSocket();
        }
    }

    public class BluetoothSocket : Java.Lang.Object
    {
        internal BluetoothSocket()
        {
        }

        public Stream InputStream { get; }
        public Stream OutputStream { get; }

        /// <summary>Fails as Android does when the device does not answer.</summary>
        public void Connect()
        {
            throw new Java.IO.IOException("read failed, socket might closed or timeout, read ret: -1");
        }

        public void Close()
        {
        }
    }
}

namespace Android.Media
{
    public enum Stream
    {
        Music = 3,
    }

    [Flags]
    public enum VolumeNotificationFlags
    {
        ShowUi = 1,
    }

    /// <summary>The volumes of a device with no speaker: the music stream has Android's 15 steps.</summary>
    public class AudioManager : Java.Lang.Object
    {
        public int GetStreamMaxVolume(Stream streamType)
        {
            return 15;
        }

        public void SetStreamVolume(Stream streamType, int index, VolumeNotificationFlags flags)
        {
        }
    }

    /// <summary>A player of a raw resource. With no speaker here, Start plays nothing.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        private MediaPlayer()
        {
        }

        public static MediaPlayer Create(Context context, int resid)
        {
            return new MediaPlayer();
        }

        public event System.EventHandler Completion;

        /// <summary>The device plays no sound here, so playback completes at once.</summary>
        public void Start()
        {
            Completion?.Invoke(this, System.EventArgs.Empty);
        }

        public void Release()
        {
        }
    }

    public enum Orientation
    {
        Normal = 1,
    }

    /// <summary>Reads the EXIF orientation of a JPEG (through SkiaSharp's codec).</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        private readonly int orientation;

        public ExifInterface(System.IO.Stream stream)
        {
            using (var codec = SkiaSharp.SKCodec.Create(stream))
            {
                orientation = codec == null ? 0 : (int)codec.EncodedOrigin;
            }
        }

        public int GetAttributeInt(string tag, int defaultValue)
        {
            return tag == TagOrientation && orientation != 0 ? orientation : defaultValue;
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string uri;

        private Uri(string uri)
        {
            this.uri = uri;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri("file://" + file.AbsolutePath);
        }

        public override string ToString() => uri;
    }
}

namespace AndroidX.Core.Content
{
    /// <summary>
    /// content:// URIs for files on shared storage, named under the root path "external_files"
    /// (a provider_paths.xml with one external-path entry).
    /// </summary>
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            var root = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
            var relative = System.IO.Path.GetRelativePath(root, file.AbsolutePath);
            return Android.Net.Uri.Parse($"content://{authority}/external_files/{relative}");
        }
    }
}
