/*
 * A StackLayout card whose XAML is compiled and loaded in the constructor; it exposes a caption, a
 * Palete entity and a clear command as bindable properties. Each setter skips equal values and
 * otherwise stores the value through its BindableProperty, so bindings on the card's XAML and on
 * its parent see updates.
 */
using JALBEREX.Core.Domain.Entity;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View.Card
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CodigoPaleteCard : StackLayout
    {

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set
            {
                // Ordinal comparison, so "abc" and "ABC" count as different and both get stored.
                if (string.Equals(Caption, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(CaptionProperty, value);
                // With no argument, OnPropertyChanged takes the caller's name, here "Caption".
                this.OnPropertyChanged();
            }
        }

        public Palete Palete
        {
            get => (Palete)GetValue(PaleteProperty);
            set
            {
                // object.Equals treats two nulls as equal, so setting null twice stores nothing
                // the second time.
                if (object.Equals(Palete, value))
                {
                    return;
                }

                SetValue(PaleteProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand Clear
        {
            get => (ICommand)GetValue(ClearProperty);
            set
            {
                if (object.Equals(Clear, value))
                {
                    return;
                }

                SetValue(ClearProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Default value null and one-way mode: the card reads these from its binding source but
        /// never writes back.
        /// </summary>
        public static readonly BindableProperty CaptionProperty = BindableProperty.Create(nameof(Caption), typeof(string), typeof(CodigoPaleteCard), null, BindingMode.OneWay);
        public static readonly BindableProperty PaleteProperty = BindableProperty.Create(nameof(Palete), typeof(Palete), typeof(CodigoPaleteCard), null, BindingMode.OneWay);
        public static readonly BindableProperty ClearProperty = BindableProperty.Create(nameof(Clear), typeof(ICommand), typeof(Controls.EntryControl), null, BindingMode.OneWay);

        public CodigoPaleteCard()
        {
            // Builds the child views declared in the card's XAML.
            InitializeComponent();
        }
    }
}
