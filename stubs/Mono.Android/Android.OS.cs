// Stands in for Mono.Android: Android.OS (the main looper and its handler, Bundle, Build, Environment,
// Process, IBinder).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    /// <summary>
    /// The main thread's message queue. The thread that calls PrepareMainLooper is the UI thread; it
    /// gets a SynchronizationContext that posts here, as Xamarin.Android gives the UI thread, so an
    /// await on the UI thread comes back to it.
    /// </summary>
    public sealed class Looper
    {
        private readonly Queue<Action> queue = new Queue<Action>();
        private Thread thread;

        public static Looper MainLooper { get; private set; }

        /// <summary>Host: makes the calling thread the UI thread.</summary>
        public static void PrepareMainLooper()
        {
            MainLooper ??= new Looper();
            MainLooper.thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(MainLooper));
        }

        public bool IsCurrentThread => Thread.CurrentThread == thread;

        internal void Enqueue(Action action)
        {
            lock (queue)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(queue);
            }
        }

        /// <summary>
        /// Host: runs the next message, waiting up to <paramref name="wait"/> for one. False when none
        /// came. An exception a message throws goes to AndroidEnvironment.UnhandledExceptionRaiser
        /// and, unless a handler marks it handled, out of here, as it ends the app on a device.
        /// </summary>
        public bool RunNext(TimeSpan wait)
        {
            Action action;
            lock (queue)
            {
                if (queue.Count == 0)
                {
                    Monitor.Wait(queue, wait);
                }
                if (queue.Count == 0)
                {
                    return false;
                }
                action = queue.Dequeue();
            }
            try
            {
                action();
            }
            catch (Exception ex)
            {
                if (!Android.Runtime.AndroidEnvironment.Raise(ex))
                {
                    throw;
                }
            }
            return true;
        }
    }

    internal sealed class LooperSynchronizationContext : SynchronizationContext
    {
        private readonly Looper looper;

        public LooperSynchronizationContext(Looper looper)
        {
            this.looper = looper;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            looper.Enqueue(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (looper.IsCurrentThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                looper.Enqueue(() =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }

    public class Handler : Java.Lang.Object
    {
        private readonly Looper looper;

        public Handler(Looper looper)
        {
            this.looper = looper;
        }

        public bool Post(Action action)
        {
            looper.Enqueue(action);
            return true;
        }
    }

    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public string GetString(string key)
        {
            return values.TryGetValue(key, out var value) ? value as string : null;
        }

        public void PutString(string key, string value)
        {
            values[key] = value;
        }
    }

    public enum BuildVersionCodes
    {
        M = 23,
        R = 30,
    }

    /// <summary>
    /// The device's build. This machine is no device: the model comes from ANDROID_BUILD_MODEL
    /// (empty when unset), the API level from ANDROID_SDK_INT (30 when unset).
    /// </summary>
    public static class Build
    {
        public static string Model { get; } = System.Environment.GetEnvironmentVariable("ANDROID_BUILD_MODEL") ?? string.Empty;

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; } =
                int.TryParse(System.Environment.GetEnvironmentVariable("ANDROID_SDK_INT"), out var sdk) ? (BuildVersionCodes)sdk : BuildVersionCodes.R;
        }
    }

    /// <summary>
    /// Shared storage is JALBEREX_SDCARD, or /sdcard when unset.
    /// </summary>
    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory =>
            new Java.IO.File(System.Environment.GetEnvironmentVariable("JALBEREX_SDCARD") ?? "/sdcard");

        public static string DirectoryDownloads => "Download";
    }

    /// <summary>
    /// KillProcess ends the app's process on a device. Here the process is the host's (or a test
    /// runner's), so the kill is reported to the host through Killing, which decides what ends.
    /// </summary>
    public class Process
    {
        public static event Action<int> Killing;

        public static int MyPid()
        {
            return System.Environment.ProcessId;
        }

        public static void KillProcess(int pid)
        {
            Killing?.Invoke(pid);
        }
    }

    public interface IBinder
    {
    }

    internal sealed class Binder : IBinder
    {
    }
}
