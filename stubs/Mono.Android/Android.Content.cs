// Stands in for Mono.Android: Android.Content (Context, Intent, IntentFilter, BroadcastReceiver, the
// dialog interfaces) and Android.Content.PM.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
    }

    public class Context : Java.Lang.Object
    {
        public const string AudioService = "audio";
        public const string InputMethodService = "input_method";

        /// <summary>
        /// The system's receiver table, one for the process. A receiver registered again with an
        /// equal filter keeps its one entry (AOSP ReceiverList.containsFilter), so a broadcast
        /// reaches it once.
        /// </summary>
        private static readonly List<(Context context, BroadcastReceiver receiver, IntentFilter filter)> receivers =
            new List<(Context, BroadcastReceiver, IntentFilter)>();

        private readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();

        public virtual Context ApplicationContext => Android.App.Application.Context;

        /// <summary>
        /// A fixed name, whereas Android returns the package of whichever app is running.
        /// </summary>
        public virtual string PackageName => "jalberex.mobile.droid";

        public Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (!services.TryGetValue(name, out var service))
                {
                    service = name switch
                    {
                        AudioService => new Android.Media.AudioManager(),
                        InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                        _ => null,
                    };
                    services[name] = service;
                }
                return service;
            }
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
            {
                if (!receivers.Any(r => r.receiver == receiver && r.filter.Equals(filter)))
                {
                    receivers.Add((this, receiver, filter));
                }
            }
            // Always null. Android returns the last sticky broadcast that matches the filter and
            // gives null only when there is none; this stub keeps no sticky broadcasts.
            return null;
        }

        /// <summary>
        /// A receiver that is not registered is ignored here, unlike Android, which throws
        /// IllegalArgumentException.
        /// </summary>
        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                receivers.RemoveAll(r => r.receiver == receiver);
            }
        }

        /// <summary>
        /// Delivers the intent to every receiver whose filter has its action, on the main thread,
        /// after the caller returns, as Android does.
        /// </summary>
        public void SendBroadcast(Intent intent)
        {
            List<(Context context, BroadcastReceiver receiver, IntentFilter filter)> targets;
            lock (receivers)
            {
                targets = receivers.Where(r => r.filter.HasAction(intent.Action)).ToList();
            }
            var handler = new Handler(Looper.MainLooper);
            foreach (var target in targets)
            {
                handler.Post(() =>
                {
                    bool stillRegistered;
                    lock (receivers)
                    {
                        stillRegistered = receivers.Contains(target);
                    }
                    if (stillRegistered)
                    {
                        target.receiver.OnReceive(target.context, intent);
                    }
                });
            }
        }

        /// <summary>The host runs this one app's activity: no other activity (installer, browser) is there to
        /// start, so the intent goes to whoever listens (the host prints it).</summary>
        public static event Action<Intent> ActivityStarting;

        public void StartActivity(Intent intent)
        {
            ActivityStarting?.Invoke(intent);
        }

        /// <summary>
        /// Does nothing and raises no ActivityStarting, whereas Xamarin's StartActivity(Type)
        /// starts the activity of that type.
        /// </summary>
        public void StartActivity(Type type)
        {
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; set; }
        public Bundle Extras { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public string DataString => Data?.ToString();

        public Intent PutExtra(string name, string value)
        {
            Extras ??= new Bundle();
            Extras.PutString(name, value);
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        /// <summary>
        /// The flags are dropped, unlike Android, which stores them on the intent so that
        /// StartActivity acts on them (NewTask, ClearTop, granting read permission).
        /// </summary>
        public Intent SetFlags(ActivityFlags flags)
        {
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }
    }

    /// <summary>Filters are equal when they hold the same actions (IntentFilter.filterEquals).</summary>
    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> actions = new List<string>();

        public void AddAction(string action)
        {
            if (!actions.Contains(action))
            {
                actions.Add(action);
            }
        }

        public bool HasAction(string action) => actions.Contains(action);

        public override bool Equals(object obj)
        {
            return obj is IntentFilter other && other.actions.Count == actions.Count && other.actions.All(actions.Contains);
        }

        public override int GetHashCode() => actions.Count;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface IDialogInterface
    {
    }

    public interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        /// <summary>The button (-1 positive, -2 negative) or the list item tapped.</summary>
        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum LaunchMode
    {
        SingleTask = 2,
    }
}
