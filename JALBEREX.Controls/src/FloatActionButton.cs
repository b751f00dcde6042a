/*
 * Builds a circular, accent-coloured floating button entirely in code: a 56-unit frame holds a
 * centred white icon label, and a tap recognizer on the frame runs the bound command. Caption
 * reaches the label only through the property's change callback, not through a binding.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace JALBEREX.Controls
{
    /// <summary>
    /// Round floating button showing Caption (a Material icon glyph); a tap runs Command.
    /// </summary>
    public class FloatActionButton : ContentView
    {
        public static readonly BindableProperty CaptionProperty =
            BindableProperty.Create(nameof(Caption), typeof(string), typeof(FloatActionButton), default(string),
                propertyChanged: (bindable, oldValue, newValue) => ((FloatActionButton)bindable).lblCaption.Text = (string)newValue);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(FloatActionButton), default(ICommand));

        private readonly Label lblCaption;

        public FloatActionButton()
        {
            lblCaption = new Label
            {
                TextColor = Color.White,
                FontSize = 28,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // The style comes from the "IconMD" dynamic resource, so the label follows that
            // resource if it is replaced at runtime.
            lblCaption.SetDynamicResource(StyleProperty, "IconMD");

            // A corner radius of 28 on a 56 by 56 frame, half of each side, rounds it into a
            // circle; zero padding leaves the whole face to the icon.
            var frame = new Frame
            {
                Padding = 0,
                CornerRadius = 28,
                WidthRequest = 56,
                HeightRequest = 56,
                HasShadow = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = lblCaption
            };
            // The background follows the accent colour resource dynamically, so changing the
            // resource repaints the button.
            frame.SetDynamicResource(BackgroundColorProperty, "APP_AccentColor");

            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                // The command gets no parameter and is skipped when it is absent or when
                // CanExecute(null) is false.
                if (Command != null && Command.CanExecute(null))
                    Command.Execute(null);
            };
            // The recognizer sits on the frame, so the whole circle answers a tap, not only the
            // glyph.
            frame.GestureRecognizers.Add(tap);

            Content = frame;
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
