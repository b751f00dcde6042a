/*
 * A StackLayout-based card that loads its XAML layout in the constructor and exposes a caption, a
 * text, a clear command and a button-visibility flag as bindable properties for pages or view
 * models to bind. Each property wrapper reads and writes its BindableProperty store, and its
 * setter returns early when the value is unchanged.
 */
using JALBEREX.Controls;
using System.Windows.Input;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View.Card
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LabelCard : global::Xamarin.Forms.StackLayout
    {
        /// <summary>
        /// Two-way by default, so edits made inside the card flow back to a bound source; starts as
        /// null.
        /// </summary>
        public static readonly BindableProperty CaptionProperty = BindableProperty.Create(nameof(Caption), typeof(string), typeof(CodigoPaleteCard), null, BindingMode.TwoWay);
        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set
            {
                // Ordinal comparison treats "Box" and "box" as different, so a change of case is
                // still stored.
                if (string.Equals(Caption, value, StringComparison.Ordinal))
                    return;
                SetValue(CaptionProperty, value);
                OnPropertyChanged(nameof(Caption));
            }
        }
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CodigoPaleteCard), null, BindingMode.TwoWay);
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                if (string.Equals(Text, value, StringComparison.Ordinal))
                    return;
                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }
        public static readonly BindableProperty ClearProperty = BindableProperty.Create(nameof(Clear), typeof(ICommand), typeof(EntryControl), null, BindingMode.TwoWay);
        public ICommand Clear
        {
            get => (ICommand)GetValue(ClearProperty);
            set
            {
                // Compared with object.Equals, so assigning the same command instance again does
                // nothing.
                if (object.Equals(Clear, value))
                    return;
                SetValue(ClearProperty, value);
                OnPropertyChanged(nameof(Clear));
            }
        }
        /// <summary>
        /// Defaults to true, so the button shows unless something sets it false; OneWay sends no
        /// changes back to the source.
        /// </summary>
        public static readonly BindableProperty IsButtonVisibleProperty = BindableProperty.Create(nameof(IsButtonVisible), typeof(bool), typeof(PaleteCard), true, BindingMode.OneWay);
        public bool IsButtonVisible
        {
            get => (bool)GetValue(IsButtonVisibleProperty);
            set
            {
                if (IsButtonVisible == value)
                    return;
                SetValue(IsButtonVisibleProperty, value);
                OnPropertyChanged(nameof(IsButtonVisible));
            }
        }
        public LabelCard()
        {
            // Builds the XAML-defined children.
            InitializeComponent();
        }
    }
}
