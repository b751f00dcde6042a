// Stand-in for Xamarin.CommunityToolkit (not served): the Expander the screens use (Header, Content, IsExpanded).
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// Shows Header always and Content only while IsExpanded; a tap on the header toggles it.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public class Expander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), null, propertyChanged: OnPartChanged);

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), null, propertyChanged: OnPartChanged);

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay, propertyChanged: OnIsExpandedChanged);

        readonly TapGestureRecognizer headerTap = new TapGestureRecognizer();

        public Expander()
        {
            Spacing = 0;
            headerTap.Tapped += (s, e) => IsExpanded = !IsExpanded;
        }

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        static void OnPartChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var expander = (Expander)bindable;
            if (oldValue is View oldView)
                oldView.GestureRecognizers.Remove(expander.headerTap);
            expander.Children.Clear();
            if (expander.Header != null)
            {
                if (!expander.Header.GestureRecognizers.Contains(expander.headerTap))
                    expander.Header.GestureRecognizers.Add(expander.headerTap);
                expander.Children.Add(expander.Header);
            }
            if (expander.Content != null)
            {
                expander.Content.IsVisible = expander.IsExpanded;
                expander.Children.Add(expander.Content);
            }
        }

        static void OnIsExpandedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var expander = (Expander)bindable;
            // Content is shown or hidden at once here, whereas the toolkit's Expander animates the
            // change over its ExpandAnimationLength.
            if (expander.Content != null)
                expander.Content.IsVisible = (bool)newValue;
        }
    }
}
