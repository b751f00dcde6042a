/*
 * Shows Android toasts and alert dialogs for the shared dialog service, always on the UI thread of
 * the activity held in BaseActivity.Instance. DisplayAlert puts a new TaskCompletionSource in a
 * static field, shows the dialog and awaits that task; the cancel button and the dismiss listener
 * both complete it. The static Dismiss lets other code, such as barcode handling, close an open
 * alert and so release the awaiting caller. HasOpenDialog is set when the dialog is shown and
 * cleared once the await returns.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using JALBEREX.Common;
using JALBEREX.Mobile.Droid.Library;
using Xamarin.Forms;

namespace JALBEREX.Mobile.Droid
{
    public class DialogServiceDroid : DialogService
    {
        /// <summary>
        /// Latest dialog created; static so that the static CloseDialog can reach it without a
        /// service instance.
        /// </summary>
        private static Android.App.AlertDialog _instance;
        /// <summary>
        /// Completion source of the alert being awaited; each DisplayAlert replaces it and
        /// CloseDialog clears it.
        /// </summary>
        private static TaskCompletionSource<bool> tcs;
        private Android.Widget.Toast _toast;
        public static bool HasOpenDialog { get; set; }

        public override async Task DisplayMessage(string message)
        {
            await DisplayMessage(message, new DialogOptions());
        }

        public override async Task DisplayMessage(string message, DialogOptions options)
        {
            var activity = BaseActivity.Instance;
            // With no current activity nothing is shown and the call still completes normally.
            activity?.RunOnUiThread(() =>
            {
                // Cancelling the previous toast first means only the latest message is shown,
                // instead of messages queueing up; no message (BaseViewModel's hide) shows none.
                _toast?.Cancel();
                if (string.IsNullOrEmpty(message)) return;

                _toast = Android.Widget.Toast.MakeText(activity, message, Android.Widget.ToastLength.Long);
                _toast.Show();
            });

            // Completes at once; the toast is only posted to the UI thread, not waited on.
            await Task.CompletedTask;
        }

        public override async Task DisplayAlert(string title, string message, string cancel)
        {
            Activity activity = BaseActivity.Instance;
            // No activity means no dialog, and the caller is not blocked.
            if (activity == null)
            {
                return;
            }
            // The local reference is what gets awaited, so a later alert replacing tcs cannot
            // change which task this call waits on.
            var current = new TaskCompletionSource<bool>();
            tcs = current;
            activity.RunOnUiThread(() =>
            {
                var builder = new AlertDialog.Builder(activity);
                builder.SetTitle(title);
                builder.SetMessage(message);
                builder.SetNegativeButton(cancel, (d, index) =>
                {
                    CloseDialog();
                });
                builder.SetOnDismissListener(new OnDismissListener(() =>
                {
                    // Any dismissal, whether by back button, outside touch or CloseDialog,
                    // completes the task with false; TrySetResult ignores a second completion
                    // after the cancel path.
                    tcs?.TrySetResult(false);
                }));

                _instance = builder.Create();
                // Only the builder is disposed here; the created dialog is kept in _instance.
                builder.Dispose();
                HasOpenDialog = true;
                _instance.Show();
            });
            // Resumes after cancel or dismissal, so the awaited result is always false.
            await current.Task;
            HasOpenDialog = false;
        }

        /// <summary>
        /// Completes and clears tcs before dismissing, so the dismiss listener that follows finds
        /// null; errors from Dismiss or Dispose are swallowed.
        /// </summary>
        private static void CloseDialog()
        {
            tcs?.TrySetResult(false);
            tcs = null;
            try
            {
                _instance?.Dismiss();
                _instance?.Dispose();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Wraps a managed Action as an Android dismiss listener; it derives from Java.Lang.Object
        /// so it can be handed to the Java side.
        /// </summary>
        private sealed class OnDismissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
        {
            private readonly Action action;

            public OnDismissListener(Action action)
            {
                this.action = action;
            }

            public void OnDismiss(IDialogInterface dialog)
            {
                this.action();
            }
        }

        /// <summary>
        /// Does nothing unless HasOpenDialog is set.
        /// </summary>
        public static void Dismiss()
        {
            if (HasOpenDialog)
            {
                CloseDialog();
            }
        }
    }
}
