// Stands in for Xamarin.Forms.Platform.Android: the renderers that give Forms views native Android views
// (text fields, pickers and date pickers: the views that take focus and text; a list's rows).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Views.InputMethods;
using Android.Widget;
using AlertDialog = global::Android.App.AlertDialog;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        global::Android.Views.View View { get; }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement newElement)
        {
            NewElement = newElement;
        }

        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : IVisualElementRenderer
        where TView : View
        where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context)
        {
            Context = context;
        }

        protected Context Context { get; }
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        global::Android.Views.View IVisualElementRenderer.View => Control;

        public void SetElement(TView element)
        {
            Element = element;
            Platform.SetRenderer(element, this);
            OnElementChanged(new ElementChangedEventArgs<TView>(element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            Control.Enabled = Element.IsEnabled;
            Element.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
                {
                    Control.Enabled = Element.IsEnabled;
                }
            };
            Control.FocusChange += (sender, args) =>
                ((IElementController)Element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, args.HasFocus);
            Element.FocusChangeRequested += (sender, args) =>
            {
                if (args.Focus)
                {
                    args.Result = Element.IsEnabled && Control.RequestFocus();
                }
                else
                {
                    Control.ClearFocus();
                    args.Result = true;
                }
            };
        }
    }

    public class FormsEditText : EditText
    {
        public FormsEditText(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// An Entry's text field: what is typed goes to Entry.Text and back; the Done action clears the
    /// focus and completes the Entry.
    /// </summary>
    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
            {
                return;
            }
            if (Control == null)
            {
                SetNativeControl(new FormsEditText(Context));
                Control.TextChanged += (sender, args) =>
                {
                    if ((Element.Text ?? string.Empty) != args.Text)
                    {
                        ((IElementController)Element).SetValueFromRenderer(Entry.TextProperty, args.Text);
                    }
                };
                Control.EditorAction += (sender, args) =>
                {
                    if (args.ActionId == ImeAction.Done)
                    {
                        Control.ClearFocus();
                        ((IEntryController)Element).SendCompleted();
                    }
                };
            }
            Control.Text = Element.Text;
            Element.PropertyChanged += OnElementPropertyChanged;
        }

        private void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Entry.TextProperty.PropertyName && Control.Text != (Element.Text ?? string.Empty))
            {
                Control.Text = Element.Text;
            }
        }
    }

    public class PickerEditText : FormsEditText
    {
        public PickerEditText(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// A field that opens its dialog when it takes the focus and shows the value of one of its element's
    /// properties (a picker's item, a date).
    /// </summary>
    public abstract class DialogFieldRenderer<TElement> : ViewRenderer<TElement, PickerEditText>
        where TElement : View
    {
        protected DialogFieldRenderer(Context context) : base(context)
        {
        }

        /// <summary>The property whose value the field shows.</summary>
        protected abstract BindableProperty ValueProperty { get; }

        protected override void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
            {
                return;
            }
            if (Control == null)
            {
                SetNativeControl(new PickerEditText(Context));
                Control.FocusChange += (sender, args) =>
                {
                    if (args.HasFocus)
                    {
                        ShowDialog();
                    }
                };
            }
            UpdateText();
            Element.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == ValueProperty.PropertyName)
                {
                    UpdateText();
                }
            };
        }

        protected abstract void UpdateText();

        protected abstract void ShowDialog();
    }

    /// <summary>A Picker's field: when it takes the focus it opens the list of items; a tap selects one.</summary>
    public class PickerRenderer : DialogFieldRenderer<Picker>
    {
        public PickerRenderer(Context context) : base(context)
        {
        }

        protected override BindableProperty ValueProperty => Picker.SelectedIndexProperty;

        protected override void UpdateText()
        {
            var index = Element.SelectedIndex;
            Control.Text = index >= 0 && index < Element.Items.Count ? Element.Items[index] : string.Empty;
        }

        protected override void ShowDialog()
        {
            var items = Element.Items.ToArray();
            var builder = new AlertDialog.Builder(Context);
            builder.SetTitle(Element.Title);
            builder.SetItems(items, (sender, args) =>
                ((IElementController)Element).SetValueFromRenderer(Picker.SelectedIndexProperty, args.Which));
            builder.SetNegativeButton("Cancel", (sender, args) => { });
            builder.SetOnDismissListener(new Platform.DismissListener(Control.ClearFocus));
            builder.Create().Show();
        }
    }

    /// <summary>
    /// A DatePicker's field: when it takes the focus it opens the date dialog, where the date is typed in
    /// place of Android's calendar; OK sets the picker's date.
    /// </summary>
    public class DatePickerRenderer : DialogFieldRenderer<DatePicker>
    {
        public DatePickerRenderer(Context context) : base(context)
        {
        }

        protected override BindableProperty ValueProperty => DatePicker.DateProperty;

        protected override void UpdateText()
        {
            Control.Text = Element.Date.ToString(Element.Format);
        }

        protected override void ShowDialog()
        {
            var input = new FormsEditText(Context) { Text = Control.Text };
            var builder = new AlertDialog.Builder(Context);
            builder.SetView(input);
            builder.SetPositiveButton("OK", (sender, args) =>
            {
                if (DateTime.TryParse(input.Text, out var date))
                {
                    Element.Date = date;
                }
            });
            builder.SetNegativeButton("Cancel", (sender, args) => { });
            builder.SetOnDismissListener(new Platform.DismissListener(Control.ClearFocus));
            builder.Create().Show();
        }
    }

    /// <summary>
    /// A ListView's rows, as Android's list adapter makes them: its header, a cell for each item and its
    /// footer, each drawn (so the fields in a row get their native views) whenever the items change.
    /// </summary>
    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Views.View>
    {
        private readonly Action<Element> render;

        /// <summary>The rows' cells, kept: with RecycleElement the list makes a new cell each time it is asked.</summary>
        public List<Cell> Cells { get; private set; } = new List<Cell>();

        public ListViewRenderer(Context context, Action<Element> render) : base(context)
        {
            this.render = render;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);
            ((ITemplatedItemsView<Cell>)e.NewElement).TemplatedItems.CollectionChanged += (sender, args) => RenderRows();
            e.NewElement.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(ListView.HeaderElement) || args.PropertyName == nameof(ListView.FooterElement))
                {
                    RenderRows();
                }
            };
            RenderRows();
        }

        private void RenderRows()
        {
            Cells = ((ITemplatedItemsView<Cell>)Element).TemplatedItems.ToList();
            render(Element.HeaderElement);
            foreach (var cell in Cells)
            {
                render(cell);
            }
            render(Element.FooterElement);
        }
    }
}
