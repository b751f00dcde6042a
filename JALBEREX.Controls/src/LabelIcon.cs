/*
 * Lays out an image and a caption label in a stack, and sends every visual property through one
 * change callback that copies the whole current state onto both children. The image is sized as a
 * square from WidthSource and doubled by LargeSized, and the caption is hidden when it is empty.
 * Aba turns the stack vertical and centres both children.
 */
using Xamarin.Forms;

namespace JALBEREX.Controls
{
    /// <summary>
    /// An image with a caption beside it (Orientation Horizontal) or under it. WidthSource sizes the image square,
    /// LargeSized doubles it, Aba draws it as a tab (caption under the icon, centred).
    /// </summary>
    public class LabelIcon : StackLayout
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(LabelIcon), default(ImageSource), propertyChanged: OnLookChanged);

        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(LabelIcon), Aspect.AspectFit, propertyChanged: OnLookChanged);

        public static readonly BindableProperty WidthSourceProperty =
            BindableProperty.Create(nameof(WidthSource), typeof(double), typeof(LabelIcon), 24d, propertyChanged: OnLookChanged);

        public static readonly BindableProperty LargeSizedProperty =
            BindableProperty.Create(nameof(LargeSized), typeof(bool), typeof(LabelIcon), false, propertyChanged: OnLookChanged);

        public static readonly BindableProperty CaptionProperty =
            BindableProperty.Create(nameof(Caption), typeof(string), typeof(LabelIcon), default(string), propertyChanged: OnLookChanged);

        /// <summary>
        /// -1 marks "not set": the callback then leaves the label's own font size alone. The type
        /// converter lets XAML give named sizes as well as numbers.
        /// </summary>
        public static readonly BindableProperty CaptionFontSizeProperty =
            BindableProperty.Create(nameof(CaptionFontSize), typeof(double), typeof(LabelIcon), -1d, propertyChanged: OnLookChanged);

        /// <summary>
        /// Color.Default leaves the platform's default text colour.
        /// </summary>
        public static readonly BindableProperty LabelColorProperty =
            BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(LabelIcon), Color.Default, propertyChanged: OnLookChanged);

        public static readonly BindableProperty AbaProperty =
            BindableProperty.Create(nameof(Aba), typeof(bool), typeof(LabelIcon), false, propertyChanged: OnLookChanged);

        /// <summary>
        /// Both children are private and filled only by OnLookChanged; callers reach them only
        /// through the bindable properties.
        /// </summary>
        private readonly Image image = new Image { VerticalOptions = LayoutOptions.Center };
        private readonly Label label = new Label { VerticalOptions = LayoutOptions.Center };

        public LabelIcon()
        {
            // Two units separate image and caption; the image is added first, so the caption
            // always follows it, below in the default vertical stack or beside it when horizontal.
            Spacing = 2;
            Children.Add(image);
            Children.Add(label);
        }

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public Aspect Aspect
        {
            get => (Aspect)GetValue(AspectProperty);
            set => SetValue(AspectProperty, value);
        }

        public double WidthSource
        {
            get => (double)GetValue(WidthSourceProperty);
            set => SetValue(WidthSourceProperty, value);
        }

        public bool LargeSized
        {
            get => (bool)GetValue(LargeSizedProperty);
            set => SetValue(LargeSizedProperty, value);
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double CaptionFontSize
        {
            get => (double)GetValue(CaptionFontSizeProperty);
            set => SetValue(CaptionFontSizeProperty, value);
        }

        public Color LabelColor
        {
            get => (Color)GetValue(LabelColorProperty);
            set => SetValue(LabelColorProperty, value);
        }

        public bool Aba
        {
            get => (bool)GetValue(AbaProperty);
            set => SetValue(AbaProperty, value);
        }

        /// <summary>
        /// Nothing is applied until one of these properties is first set; after that each change
        /// reapplies all of them, so the order in which XAML sets them does not matter.
        /// </summary>
        private static void OnLookChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var icon = (LabelIcon)bindable;
            // Example: WidthSource 24 with LargeSized gives a 48 by 48 image request; without
            // LargeSized the request is 24 by 24.
            var size = icon.LargeSized ? icon.WidthSource * 2 : icon.WidthSource;

            icon.image.Source = icon.Source;
            icon.image.Aspect = icon.Aspect;
            icon.image.WidthRequest = size;
            icon.image.HeightRequest = size;

            icon.label.Text = icon.Caption;
            icon.label.TextColor = icon.LabelColor;
            // Only a positive size is copied, so setting it back to -1 keeps whatever size the
            // label last had.
            if (icon.CaptionFontSize > 0)
                icon.label.FontSize = icon.CaptionFontSize;
            // An empty or null caption hides the label and leaves the icon alone in the stack.
            icon.label.IsVisible = !string.IsNullOrEmpty(icon.Caption);

            // This branch only ever sets values: turning Aba off later leaves the vertical
            // orientation and the centring in place, and while Aba is on, each change forces
            // Vertical over any Orientation set on the control.
            if (icon.Aba)
            {
                icon.Orientation = StackOrientation.Vertical;
                icon.image.HorizontalOptions = icon.label.HorizontalOptions = LayoutOptions.Center;
            }
        }
    }
}
