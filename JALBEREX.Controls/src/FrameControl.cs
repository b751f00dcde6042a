/*
 * Frame with 10-unit padding, top alignment and no shadow that, when AutoRefresh is on, fades in
 * over 250 ms whenever it gets a non-null binding context.
 */
using Xamarin.Forms;

namespace JALBEREX.Controls
{
    public class FrameControl : Frame
    {
        public static readonly BindableProperty AutoRefreshProperty = BindableProperty.Create(propertyName: nameof(AutoRefresh), returnType: typeof(bool), declaringType: typeof(FrameControl), defaultValue: default(bool));

        public FrameControl()
        {
            Padding = new Thickness(10, 10, 10, 10);
            VerticalOptions = LayoutOptions.Start;
            HasShadow = false;
        }

        public bool AutoRefresh
        {
            get { return (bool)GetValue(AutoRefreshProperty); }
            set { SetValue(AutoRefreshProperty, value); }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            Refresh();
        }

        private void Refresh()
        {
            // AutoRefresh defaults to false, so no fade happens unless it is set.
            if (!AutoRefresh) return;

            if (this.BindingContext != null)
            {
                // Cancelling first keeps an earlier fade from competing with this one.
                this.CancelAnimations();

                this.Opacity = 0;
                this.IsVisible = true;
                this.FadeTo(1, 250);
            }
        }
    }
}
