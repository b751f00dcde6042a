// Stands in for Mono.Android: the Java.Lang, Java.IO and Java.Util types 009 uses.
using System;
using System.Threading;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            IsDisposed = true;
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
        public string Path => path;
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

    /// <summary>
    /// The receiving end of a pipe: what the other end writes with Write becomes readable here.
    /// </summary>
    public class PipedInputStream : InputStream
    {
        private readonly System.Collections.Generic.Queue<byte> bytes = new System.Collections.Generic.Queue<byte>();
        private bool closed;

        public void Write(byte[] data)
        {
            lock (bytes)
            {
                foreach (var b in data)
                {
                    bytes.Enqueue(b);
                }
                Monitor.PulseAll(bytes);
            }
        }

        public void Close()
        {
            lock (bytes)
            {
                closed = true;
                Monitor.PulseAll(bytes);
            }
        }

        public override int Available()
        {
            lock (bytes)
            {
                return bytes.Count;
            }
        }

        public override int Read(byte[] buffer, int offset, int length)
        {
            lock (bytes)
            {
                while (bytes.Count == 0 && !closed)
                {
                    Monitor.Wait(bytes);
                }
                if (bytes.Count == 0)
                {
                    return -1;
                }
                var n = 0;
                while (n < length && bytes.Count > 0)
                {
                    buffer[offset + n++] = bytes.Dequeue();
                }
                return n;
            }
        }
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
