using Xamarin.Forms;

namespace JALBEREX.Controls
{
    /// <summary>
    /// ToolbarItem with a bindable IsVisible: a hidden item is taken out of its page's ToolbarItems and put back
    /// when shown again.
    /// </summary>
    public class BaseToolbarItem : ToolbarItem
    {
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(BaseToolbarItem), true, propertyChanged: OnIsVisibleChanged);

        private Page page;

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // The page is kept, since an item taken out of ToolbarItems has to find it again.
            if (Parent is Page parent)
            {
                page = parent;
                UpdateToolbar();
            }
        }

        private static void OnIsVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((BaseToolbarItem)bindable).UpdateToolbar();
        }

        /// <summary>
        /// Runs after the current change, since the page may still be handling a change of its ToolbarItems.
        /// </summary>
        private void UpdateToolbar()
        {
            if (page == null)
                return;

            Device.BeginInvokeOnMainThread(() =>
            {
                var items = page.ToolbarItems;
                if (IsVisible && !items.Contains(this))
                    items.Add(this);
                else if (!IsVisible && items.Contains(this))
                    items.Remove(this);
            });
        }
    }
}
