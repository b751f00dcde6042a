// Stands in for Mono.Android: Android.Bluetooth, Android.Media, Android.Net and
// AndroidX.Core.Content.FileProvider.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;

namespace Android.Bluetooth
{
    /// <summary>
    /// The Bluetooth adapter. This machine has no radio: the paired devices are the ones the host
    /// adds to Paired, each with the Java input stream and the output stream its serial link has.
    /// </summary>
    public class BluetoothAdapter : Java.Lang.Object
    {
        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        public List<BluetoothDevice> Paired { get; } = new List<BluetoothDevice>();

        public ICollection<BluetoothDevice> BondedDevices => Paired.ToList();

        public BluetoothDevice GetRemoteDevice(string address)
        {
            return Paired.FirstOrDefault(d => d.Address == address) ?? new BluetoothDevice(null, address, null, null);
        }
    }

    public class BluetoothDevice : Java.Lang.Object
    {
        private readonly Java.IO.InputStream input;
        private readonly Stream output;

        public BluetoothDevice(string name, string address, Java.IO.InputStream input, Stream output)
        {
            Name = name;
            Address = address;
            this.input = input;
            this.output = output;
        }

        public string Name { get; }
        public string Address { get; }

        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid)
        {
            return new BluetoothSocket(input, output);
        }
    }

    public class BluetoothSocket : Java.Lang.Object
    {
        private readonly Java.IO.InputStream input;
        private readonly Stream output;

        internal BluetoothSocket(Java.IO.InputStream input, Stream output)
        {
            this.input = input;
            this.output = output;
        }

        public bool IsConnected { get; private set; }
        public Stream InputStream { get; private set; }
        public Stream OutputStream { get; private set; }

        /// <summary>Fails as Android does when the device does not answer.</summary>
        public void Connect()
        {
            if (input == null || output == null)
            {
                throw new Java.IO.IOException("read failed, socket might closed or timeout, read ret: -1");
            }
            IsConnected = true;
            InputStream = new Android.Runtime.InputStreamInvoker(input);
            OutputStream = output;
        }

        public void Close()
        {
            IsConnected = false;
        }
    }
}

namespace Android.Media
{
    public enum Stream
    {
        VoiceCall = 0,
        System = 1,
        Ring = 2,
        Music = 3,
        Alarm = 4,
        Notification = 5,
    }

    [Flags]
    public enum VolumeNotificationFlags
    {
        ShowUi = 1,
        PlaySound = 4,
    }

    public class AudioManager : Java.Lang.Object
    {
        private readonly Dictionary<Stream, int> volumes = new Dictionary<Stream, int>();

        public int GetStreamMaxVolume(Stream streamType)
        {
            return streamType == Stream.Music ? 15 : 7;
        }

        public void SetStreamVolume(Stream streamType, int index, VolumeNotificationFlags flags)
        {
            volumes[streamType] = Math.Min(index, GetStreamMaxVolume(streamType));
        }
    }

    /// <summary>A player of a raw resource. With no speaker here, Start reports the sound to Played.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        private MediaPlayer(int resid)
        {
            ResourceId = resid;
        }

        public static event Action<int> Played;

        public int ResourceId { get; }

        public static MediaPlayer Create(Context context, int resid)
        {
            return new MediaPlayer(resid);
        }

        public void Start()
        {
            Played?.Invoke(ResourceId);
        }
    }

    public enum Orientation
    {
        Undefined = 0,
        Normal = 1,
        Rotate180 = 3,
        Rotate90 = 6,
        Rotate270 = 8,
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
