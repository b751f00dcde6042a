// Stands in for Mono.Android: Android.App (Activity and its lifecycle, Application, AlertDialog, the
// manifest attributes).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    /// <summary>
    /// An activity. Android drives its lifecycle; here the host does, through the Perform* methods
    /// (as Android's Instrumentation does).
    /// </summary>
    public class Activity : Context
    {
        public View CurrentFocus { get; internal set; }
        public Intent Intent { get; set; }

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread)
            {
                action();
            }
            else
            {
                new Handler(Looper.MainLooper).Post(action);
            }
        }

        // The host runs one activity and no task stack: finishing leaves nothing for it to do.
        public void Finish()
        {
        }

        /// <summary>
        /// Empty, like Finish. On Android this would finish the activity, running OnPause and
        /// OnStop, and remove its task.
        /// </summary>
        public void FinishAndRemoveTask()
        {
        }

        /// <summary>
        /// Empty. On Android this finishes this activity and every activity below it in the task
        /// with the same affinity.
        /// </summary>
        public void FinishAffinity()
        {
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        /// <summary>
        /// Always false here. Android's Activity.onKeyDown returns true for the back key and tracks
        /// it, so that releasing it calls onBackPressed. An override that falls back to this base
        /// therefore never consumes back.
        /// </summary>
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformStart() => OnStart();
        public void PerformResume() => OnResume();
        public void PerformPause() => OnPause();
        public void PerformStop() => OnStop();
    }

    /// <summary>
    /// A dialog. Shown dialogs stack up; the host reads the top one (Current) and taps its buttons or
    /// items with Click. A tap runs the button's handler and then dismisses the dialog; the dismiss
    /// listener runs on the main thread afterwards, as on Android.
    /// </summary>
    public class AlertDialog : Java.Lang.Object, IDialogInterface
    {
        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;

        private static readonly List<AlertDialog> showing = new List<AlertDialog>();

        private AlertDialog()
        {
        }

        public static AlertDialog Current
        {
            get
            {
                lock (showing)
                {
                    return showing.Count == 0 ? null : showing[showing.Count - 1];
                }
            }
        }

        public string Title { get; private set; }
        public string Message { get; private set; }
        public string PositiveButton { get; private set; }
        public string NegativeButton { get; private set; }
        public string[] Items { get; private set; }
        public View View { get; private set; }

        private EventHandler<DialogClickEventArgs> positiveHandler;
        private EventHandler<DialogClickEventArgs> negativeHandler;
        private EventHandler<DialogClickEventArgs> itemsHandler;
        private IDialogInterfaceOnDismissListener dismissListener;

        public void Show()
        {
            lock (showing)
            {
                showing.Add(this);
            }
        }

        public void Dismiss()
        {
            lock (showing)
            {
                if (!showing.Remove(this))
                {
                    return;
                }
            }
            if (dismissListener != null)
            {
                new Handler(Looper.MainLooper).Post(() => dismissListener.OnDismiss(this));
            }
        }

        /// <summary>Host: taps a button (ButtonPositive, ButtonNegative) or a list item (its index).</summary>
        public void Click(int which)
        {
            var handler = which == ButtonPositive ? positiveHandler : which == ButtonNegative ? negativeHandler : itemsHandler;
            handler?.Invoke(this, new DialogClickEventArgs(which));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog dialog = new AlertDialog();

            /// <summary>
            /// The context is ignored. Android takes the dialog's theme from it.
            /// </summary>
            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.PositiveButton = text;
                dialog.positiveHandler = handler;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.NegativeButton = text;
                dialog.negativeHandler = handler;
                return this;
            }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Items = items;
                dialog.itemsHandler = handler;
                return this;
            }

            public Builder SetView(View view)
            {
                dialog.View = view;
                return this;
            }

            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener)
            {
                dialog.dismissListener = listener;
                return this;
            }

            /// <summary>
            /// Returns the one dialog the builder holds, so calling Create twice gives the same
            /// object and the same place in the showing stack. Android's Builder.create builds a
            /// new dialog on every call.
            /// </summary>
            public AlertDialog Create()
            {
                return dialog;
            }
        }
    }
}
