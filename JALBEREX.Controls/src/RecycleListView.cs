/*
 * Extends the platform ListView with incremental loading, optional auto-sizing and tap-to-deselect
 * behaviour. Event handlers are attached when the view gets a parent and detached when it loses
 * one. OnItemAppearing runs the load-more command as items near the end of the list scroll into
 * view. When ItemsSource changes, the list can resize itself to fit every row, and the remembered
 * selection is reset. RecycleListView_ItemTapped ignores very fast repeat taps. It can also clear
 * the selection when the same item is tapped twice.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace JALBEREX.Controls
{
    public class RecycleListView : ListView
    {
        #region Binding

        /// <summary>
        /// When true, every ItemsSource change sets HeightRequest so that all rows, the header and
        /// the footer fit without scrolling.
        /// </summary>
        public static readonly BindableProperty IsResizedByRowHeightProperty =
            BindableProperty.Create(nameof(IsResizedByRowHeight), typeof(bool), typeof(RecycleListView), false, BindingMode.OneWay);

        /// <summary>
        /// Number of trailing items whose appearance may trigger the load-more command. A value of
        /// 1 means only the last item triggers it.
        /// </summary>
        public static readonly BindableProperty PreloadCountProperty =
            BindableProperty.Create(nameof(PreloadCount), typeof(int), typeof(RecycleListView), 1, BindingMode.OneWay);

        public static readonly BindableProperty PageSizeProperty =
            BindableProperty.Create(nameof(PageSize), typeof(int), typeof(RecycleListView), 10, BindingMode.OneWay);

        public static readonly BindableProperty LoadMoreItemsCommandProperty =
            BindableProperty.Create(nameof(LoadMoreItemsCommand), typeof(ICommand), typeof(RecycleListView), null, BindingMode.OneWay);

        public static readonly BindableProperty AllowClearSelectionProperty =
            BindableProperty.Create(nameof(AllowClearSelection), typeof(bool), typeof(RecycleListView), true, BindingMode.OneWay);

        #endregion

        #region Variables

        /// <summary>
        /// Item from the last accepted tap, kept so a second tap on the same item can toggle its
        /// selection off.
        /// </summary>
        object _selectedItem;
        /// <summary>
        /// Highest index that has triggered loading so far. It is not reset when ItemsSource
        /// changes.
        /// </summary>
        int _lastPosition;
        /// <summary>
        /// Time of the last accepted tap, used to drop taps that arrive within 50 ms of it.
        /// </summary>
        DateTime? _lastTap;

        #endregion

        #region Constructor

        public RecycleListView()
            : this(ListViewCachingStrategy.RecycleElement)
        {
        }

        public RecycleListView(ListViewCachingStrategy cachingStrategy)
            : base(cachingStrategy)
        {
        }

        #endregion

        #region Event Handlers

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Detaching first stops the handlers being attached twice when the parent changes.
            // Removing a handler that was never attached has no effect.
            UnBindEvents();

            if (Parent != null)
                BindEvents();
        }

        void BindEvents()
        {
            ItemTapped += RecycleListView_ItemTapped;
            ItemAppearing += OnItemAppearing;
        }

        void UnBindEvents()
        {
            ItemTapped -= RecycleListView_ItemTapped;
            ItemAppearing -= OnItemAppearing;
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            try
            {
                // Exceptions from the base handler are swallowed so the ItemsSource handling below
                // still runs.
                base.OnPropertyChanged(propertyName);
            }
            catch
            {
            }

            if (propertyName == "ItemsSource")
            {
                if (IsResizedByRowHeight)
                    SetListHeight(this);

                _selectedItem = null;
            }
        }

        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var items = ItemsSource as System.Collections.IList;
            // IndexOf returns -1 for an item that is not in the list, so such an item never passes
            // the checks below.
            var currentPosition = items != null ? items.IndexOf(e.Item) : 0;

            if (items != null)
            {
                // With 30 items and PreloadCount 3, limit is 27, so indexes 27 to 29 qualify. The
                // clamp keeps limit at 0 when PreloadCount exceeds Count.
                var limit = Math.Max((items.Count - PreloadCount), 0);
                // Only positions beyond the last one that triggered loading qualify, plus the
                // final item, which can fire again each time it reappears.
                if ((currentPosition > _lastPosition) || (currentPosition == (items.Count - 1)))
                    if (currentPosition >= limit)
                    {
                        _lastPosition = currentPosition;

                        if (LoadMoreItemsCommand?.CanExecute(null) == true)
                            LoadMoreItemsCommand.Execute(20);
                    }
            }
        }

        void SetListHeight(ListView listView)
        {
            var header = listView.Header as View;
            var footer = listView.Footer as View;
            var rowHeight = listView.RowHeight;
            var padding = 2;
            // Adds one unit per row on Android only.
            var platformPadding = Device.RuntimePlatform == "Android" ? 1 : 0;
            var headerHeight = header?.HeightRequest ?? 0;
            var footerHeight = footer?.HeightRequest ?? 0;
            var items = listView.ItemsSource as System.Collections.IList;

            if (items != null)
            {
                var itemHeight = items.Count;
                // For example, 5 items with RowHeight 40 on Android and no header or footer give 5
                // * 41 + 0 + 0 + 2 = 207.
                listView.HeightRequest = (itemHeight * (rowHeight + platformPadding)) + headerHeight + footerHeight + padding;
            }
            else
            {
                listView.HeightRequest = 0;
            }
        }

        #endregion

        #region Properties

        public ICommand LoadMoreItemsCommand
        {
            get { return (ICommand)GetValue(LoadMoreItemsCommandProperty); }
            set { SetValue(LoadMoreItemsCommandProperty, value); }
        }

        public bool IsResizedByRowHeight
        {
            get { return (bool)GetValue(IsResizedByRowHeightProperty); }
            set { SetValue(IsResizedByRowHeightProperty, value); }
        }

        public int PreloadCount
        {
            get { return (int)GetValue(PreloadCountProperty); }
            set { SetValue(PreloadCountProperty, value); }
        }

        public int PageSize
        {
            get { return (int)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }

        public bool AllowClearSelection
        {
            get { return (bool)GetValue(AllowClearSelectionProperty); }
            set { SetValue(AllowClearSelectionProperty, value); }
        }

        #endregion

        #region Event Handlers

        private void RecycleListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var time = DateTime.Now;
            // A tap less than 0.05 s after the last accepted tap is ignored, and ignored taps do
            // not move _lastTap forward.
            if (_lastTap == null || _lastTap.Value < time.AddSeconds(-0.05))
                _lastTap = DateTime.Now;
            else
                return;

            if (e.Item == null)
            {
                ((ListView)sender).SelectedItem = null;
                return;
            }

            // A second tap on the same item clears the selection, unless AllowClearSelection is
            // false, in which case the item is selected again.
            if (_selectedItem == e.Item)
            {
                ((ListView)sender).SelectedItem = null;
                _selectedItem = null;
                if (!AllowClearSelection)
                {
                    ((ListView)sender).SelectedItem = e.Item;
                    _selectedItem = e.Item;
                }
            }
            else
            {
                _selectedItem = e.Item;
            }
        }

        #endregion
    }

}
