/*
 * A Xamarin.Forms view that shows the current selection as a label and opens the inner picker,
 * pickerLink, when OpenPickerCommand runs. SelectedItem and SelectedIndex are kept in step by
 * their property-changed callbacks: setting an item looks up its index in ItemsSource and makes
 * the item the label's binding context, while setting a non-negative index loads the item at that
 * position. OnPropertyChanging records the old index, so that when the index has gone to -1 an
 * equal item at that old position can be selected again. A change of the picker's index runs the
 * Completed command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace JALBEREX.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickerLink : ContentView
    {
        /// <summary>
        /// SelectedIndex as it was just before its last change. AutoSelectItemWhenMatch reads it.
        /// </summary>
        private int lastIndex;

        public PickerLink()
        {
            InitializeComponent();

            // With no binding context, the label shows no item until SelectedItem is set.
            lblPicker.BindingContext = null;            
        }

        public static readonly BindableProperty CaptionProperty =
            BindableProperty.Create("Caption", typeof(string), typeof(PickerLink));

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set
            {
                SetValue(CaptionProperty, value);

                // This runs only through this setter, not when a binding sets CaptionProperty
                // directly.
                lblCaption.IsVisible = !string.IsNullOrEmpty(value);
            }
        }

        public static readonly BindableProperty SelectedTextProperty =
            BindableProperty.Create("SelectedText", typeof(string), typeof(PickerLink), defaultBindingMode: BindingMode.TwoWay);

        public string SelectedText
        {
            get { return (string)GetValue(SelectedTextProperty); }
            set { SetValue(SelectedTextProperty, value); }
        }

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof(IList), typeof(PickerLink));

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create("SelectedItem", typeof(object), typeof(PickerLink), propertyChanged: OnSelectedItemChanged, defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Defaults to 0 and binds two-way, like SelectedItem.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create("SelectedIndex", typeof(int), typeof(PickerLink), propertyChanged: OnSelectedIndexChanged, defaultValue: 0, defaultBindingMode: BindingMode.TwoWay);

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public BindingBase ItemDisplayBinding
        {
            get { return pickerLink.ItemDisplayBinding; }
            set
            {
                pickerLink.ItemDisplayBinding = value;

                if (ItemDisplayBinding == null)
                {
                    // With no display binding, the label's text binds to the selected item itself.
                    lblPicker.SetBinding(Label.TextProperty, ".");
                }
                else
                {
                    // The label gets a copy of the binding's path, mode, converter, parameter,
                    // format and source, so it shows the selected item the way the picker shows
                    // its rows.
                    Binding binding = value as Binding;

                    lblPicker.SetBinding(Label.TextProperty,
                        new Binding(binding.Path, binding.Mode, binding.Converter, binding.ConverterParameter,
                        binding.StringFormat, binding.Source));
                }
            }
        }

        public static readonly BindableProperty CompletedProperty =
            BindableProperty.Create("Completed", typeof(ICommand), typeof(PickerLink));

        public ICommand Completed
        {
            get { return (ICommand)GetValue(CompletedProperty); }
            set { SetValue(CompletedProperty, value); }
        }

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(PickerLink));
        
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PickerLink)bindable;

            // Example: with ItemsSource [A, B, C], setting B sets SelectedIndex to 1. That sets
            // SelectedItem to ItemsSource[1], which is B again, so the loop stops. An item not in
            // the list gives index -1.
            if (control?.ItemsSource != null)
            {
                control.SelectedIndex = control.ItemsSource.IndexOf(newValue);

                control.lblPicker.BindingContext = (object)newValue;
            }
            else
            {
                // Without ItemsSource, the label is cleared even though SelectedItem keeps its
                // value.
                control.lblPicker.BindingContext = null;
            }
        }

        static void OnSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {           
            // A negative index, such as the -1 from a missing item, leaves SelectedItem as it is.
            if ((int)newValue >= 0)
            {
                var control = (PickerLink)bindable;

                if (control.ItemsSource != null)
                {
                    control.SelectedItem = control.ItemsSource[(int)newValue];
                }
            }
        }

        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            // This runs before the new value is stored, so SelectedIndex still holds the old index
            // here.
            if (propertyName.Equals(SelectedIndexProperty.PropertyName))
            {
                this.lastIndex = this.SelectedIndex;
            }
            else if (propertyName.Equals(SelectedItemProperty.PropertyName))
            {
                this.AutoSelectItemWhenMatch();
            }

            base.OnPropertyChanging(propertyName);
        }

        void AutoSelectItemWhenMatch()
        {
            // Example: lastIndex 2, SelectedIndex -1, three items with X at index 2. When
            // SelectedItem is about to change and its current value equals X, the index returns to
            // 2. The count check keeps lastIndex inside the list.
            if (this.lastIndex != -1 && this.SelectedIndex == -1 && this.ItemsSource != null && this.ItemsSource.Count > this.lastIndex)
            {
                var previousSelectedItem = this.ItemsSource[this.lastIndex];
                if (previousSelectedItem != null && previousSelectedItem.Equals(this.SelectedItem))
                {
                    this.SelectedIndex = this.lastIndex;
                }
            }
        }

        public ICommand OpenPickerCommand
        {
            get
            {
                // Each read builds a new Command. Focusing the picker opens its selection list.
                return new Command(async () => { await OpenPicker(); });
            }
        }

        async Task OpenPicker()
        {
            pickerLink.Focus();

            await Task.CompletedTask;
        }

        /// <summary>
        /// The inner picker's own item list, not ItemsSource.
        /// </summary>
        public IList<string> Items => pickerLink.Items;

        private void pickerLink_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Completed runs with a null parameter, and only when CanExecute(null) allows it.
            if (Completed != null && Completed.CanExecute(null))
            {
                Completed.Execute(null);
            }
        }
    }
}
