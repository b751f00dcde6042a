/*
 * Holds a caption and a command as bindable values; it draws nothing itself, and both can be set
 * by binding.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace JALBEREX.Controls
{
    /// <summary>
    /// One entry of BaseContentPage.Buttons: the caption (an icon glyph) and command the float button takes.
    /// </summary>
    public class FloatButtonItem : BindableObject
    {
        public static readonly BindableProperty CaptionProperty =
            BindableProperty.Create(nameof(Caption), typeof(string), typeof(FloatButtonItem), default(string));

        /// <summary>
        /// A BindableProperty rather than a plain property, so the command can come from a binding
        /// on the item.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(FloatButtonItem), default(ICommand));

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
