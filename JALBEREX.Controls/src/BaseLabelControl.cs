using Xamarin.Forms;

namespace JALBEREX.Controls
{
    /// <summary>
    /// Base of the label controls: a caption over a value. The derived XAML binds its labels to Caption, Text and
    /// LineBreakMode on the control itself.
    /// </summary>
    public class BaseLabelControl : ContentView
    {
        public static readonly BindableProperty CaptionProperty =
            BindableProperty.Create(nameof(Caption), typeof(string), typeof(BaseLabelControl), default(string));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(BaseLabelControl), default(string));

        public static readonly BindableProperty LineBreakModeProperty =
            BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(BaseLabelControl), LineBreakMode.WordWrap);

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public LineBreakMode LineBreakMode
        {
            get => (LineBreakMode)GetValue(LineBreakModeProperty);
            set => SetValue(LineBreakModeProperty, value);
        }
    }
}
