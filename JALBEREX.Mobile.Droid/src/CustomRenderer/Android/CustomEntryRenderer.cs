/*
 * Android renderer for a Xamarin.Forms Entry that sets its native EditText to select all of its
 * text whenever it gains focus.
 */
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace CustomRenderer.Android
{
    class CustomEntryRenderer : EntryRenderer
    {
        public CustomEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Control can be null, and then no setting is applied.
            if (Control != null)
            {
                EditText editText = Control;
                editText.SetSelectAllOnFocus(true);
            }
        }
    }
}
