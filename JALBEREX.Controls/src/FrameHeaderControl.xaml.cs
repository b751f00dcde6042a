/*
 * Hosts caller-supplied content inside the inner controlContent view: because of ContentProperty,
 * child markup sets FrameContent, whose change callback copies it across.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    [ContentProperty("FrameContent")]
    public partial class FrameHeaderControl : ContentView
    {
        /// <summary>
        /// The change callback runs only when the new value differs, so setting the same view again
        /// does nothing.
        /// </summary>
        public static readonly BindableProperty FrameContentProperty = BindableProperty.Create("FrameContent", typeof(View), typeof(FrameHeaderControl), default(View), propertyChanged: OnFrameContentChanged);
        /// <summary>
        /// Bindings to IconText default to two-way.
        /// </summary>
        public static readonly BindableProperty IconTextProperty = BindableProperty.Create("IconText", typeof(string), typeof(FrameHeaderControl), null, BindingMode.TwoWay);
        
        public FrameHeaderControl()
        {
            // Creates controlContent, which ShowContent needs before any FrameContent is placed.
            InitializeComponent();
        }

        public View FrameContent
        {
            get { return (View)GetValue(FrameContentProperty); }
            set { SetValue(FrameContentProperty, value); }
        }

        public string IconText
        {
            get { return (string)GetValue(IconTextProperty); }
            set { SetValue(IconTextProperty, value); }
        }

        /// <summary>
        /// A bindable object of any other type makes the cast null, so nothing is updated.
        /// </summary>
        private static void OnFrameContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as FrameHeaderControl)?.ShowContent();
        }
        private void ShowContent()
        {
            controlContent.Content = FrameContent;
        }
    }
}
