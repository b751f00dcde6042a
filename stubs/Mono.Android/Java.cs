// Stands in for Mono.Android: the Java.Lang, Java.IO and Java.Util types JALBEREX.Mobile.Droid uses.
using System;

namespace Java.Lang
{
    /// <summary>A Java object; Dispose lets go of the Java peer, which this stand-in does not have.</summary>
    public class Object : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message) : base(message)
        {
        }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Throwable
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public class File : Java.Lang.Object
    {
        private readonly string path;

        public File(string path)
        {
            this.path = path;
        }

        public string AbsolutePath => System.IO.Path.GetFullPath(path);
    }

    /// <summary>
    /// A Java input stream: Read blocks until at least one byte is there and returns -1 at the end
    /// of the stream; Available says how many bytes can be read without blocking.
    /// </summary>
    public abstract class InputStream : Java.Lang.Object
    {
        public abstract int Available();
        public abstract int Read(byte[] buffer, int offset, int length);
    }
}

namespace Java.Util
{
    public class UUID : Java.Lang.Object
    {
        private readonly Guid value;

        private UUID(Guid value)
        {
            this.value = value;
        }

        public static UUID FromString(string name)
        {
            return new UUID(Guid.Parse(name));
        }

        public override string ToString() => value.ToString();
    }
}
