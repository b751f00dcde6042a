// Stands in for Mono.Android: Android.Views, Android.Views.InputMethods, Android.Widget and
// Android.Text (views, focus, text fields, the soft keyboard, toasts).
using System;
using Android.Content;
using Android.OS;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        private readonly IBinder windowToken = new Binder();
        private bool enabled = true;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public IBinder WindowToken => windowToken;

        /// <summary>A disabled view takes no focus, and a focused one that is disabled loses it.</summary>
        public bool Enabled
        {
            get => enabled;
            set
            {
                enabled = value;
                if (!value)
                {
                    ClearFocus();
                }
            }
        }

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        /// <summary>Makes this view the activity's focused view (the one a tap would focus).</summary>
        public bool RequestFocus()
        {
            if (!(Context is Android.App.Activity activity) || !enabled)
            {
                return false;
            }
            var previous = activity.CurrentFocus;
            if (previous == this)
            {
                return true;
            }
            activity.CurrentFocus = this;
            previous?.FocusChange?.Invoke(previous, new FocusChangeEventArgs(false));
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }

        public void ClearFocus()
        {
            if (Context is Android.App.Activity activity && activity.CurrentFocus == this)
            {
                activity.CurrentFocus = null;
                FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
            }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }
    }

    public enum Keycode
    {
        ButtonL2 = 104,
    }

    public enum KeyEventActions
    {
        Down = 0,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Done = 6,
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
    }

    /// <summary>A device with no soft keyboard on screen: hiding succeeds for any window.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            return windowToken != null;
        }
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}

namespace Android.Widget
{
    using Android.Views;
    using Android.Views.InputMethods;

    public class TextView : View
    {
        private string text = string.Empty;

        public TextView(Context context) : base(context)
        {
        }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public string Text
        {
            get => text;
            set
            {
                text = value ?? string.Empty;
                TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(text));
            }
        }

        // Text set here always replaces the whole text, so selecting it all on focus changes nothing.
        public void SetSelectAllOnFocus(bool selectAllOnFocus)
        {
        }

        /// <summary>Runs the field's editor action, as the keyboard's action key does.</summary>
        public virtual void OnEditorAction(ImeAction actionCode)
        {
            EditorAction?.Invoke(this, new EditorActionEventArgs(actionCode));
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(ImeAction actionId)
            {
                ActionId = actionId;
            }

            public ImeAction ActionId { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public enum ToastLength
    {
        Long = 1,
    }

    /// <summary>A toast. The host prints each one shown (Shown); a printed line stays, so Cancel has nothing to hide.</summary>
    public class Toast : Java.Lang.Object
    {
        private Toast(string text)
        {
            Text = text;
        }

        public static event Action<Toast> Shown;

        public string Text { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public void Show()
        {
            Shown?.Invoke(this);
        }

        public void Cancel()
        {
        }
    }
}
