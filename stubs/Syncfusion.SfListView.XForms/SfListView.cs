// Stand-in for the Syncfusion.SfListView.XForms assembly (SfListView), written from the app's callers in src/.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    /// <summary>
    /// Makes one view from ItemTemplate for each item of ItemsSource that DataSource.Filter lets through and keeps
    /// them as its children, SpanCount to a row (or to a column when Horizontal). Tapping an item selects it and
    /// raises ItemTapped; swiping up (scrolling to the end) runs LoadMoreCommand when LoadMoreOption asks for it.
    /// </summary>
    public class SfListView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
                propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty IsBusyProperty =
            BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(SfListView), null);

        public static readonly BindableProperty LoadMoreCommandParameterProperty =
            BindableProperty.Create(nameof(LoadMoreCommandParameter), typeof(object), typeof(SfListView), null);

        DataTemplate itemTemplate;
        GridLayout layoutManager;
        Orientation orientation;

        public SfListView()
        {
            DataSource = new Syncfusion.DataSource.DataSource(Refresh);
            var swipeUp = new SwipeGestureRecognizer { Direction = SwipeDirection.Up };
            // A swipe up takes the place of scrolling to the end, which is when the real list runs
            // LoadMoreCommand.
            swipeUp.Swiped += (sender, e) =>
            {
                if (LoadMoreOption == LoadMoreOption.AutoOnScroll && LoadMoreCommand != null && LoadMoreCommand.CanExecute(LoadMoreCommandParameter))
                    LoadMoreCommand.Execute(LoadMoreCommandParameter);
            };
            GestureRecognizers.Add(swipeUp);
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return itemTemplate; }
            set { itemTemplate = value; Refresh(); }
        }

        public GridLayout LayoutManager
        {
            get { return layoutManager; }
            set { layoutManager = value; Refresh(); }
        }

        public Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; Refresh(); }
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public ICommand LoadMoreCommand
        {
            get { return (ICommand)GetValue(LoadMoreCommandProperty); }
            set { SetValue(LoadMoreCommandProperty, value); }
        }

        public object LoadMoreCommandParameter
        {
            get { return GetValue(LoadMoreCommandParameterProperty); }
            set { SetValue(LoadMoreCommandParameterProperty, value); }
        }

        /// <summary>
        /// LoadMoreOption, AutoFitMode, SelectionBackgroundColor and IsBusy act only as stored
        /// values. No height fitting, selection color or busy indicator is shown.
        /// </summary>
        public LoadMoreOption LoadMoreOption { get; set; }

        public AutoFitMode AutoFitMode { get; set; }

        public Color SelectionBackgroundColor { get; set; }

        public object SelectedItem { get; set; }

        public Syncfusion.DataSource.DataSource DataSource { get; }

        /// <summary>Makes the item views anew.</summary>
        public void RefreshListViewItem(int startIndex, int endIndex, bool canReload)
        {
            // The range and canReload are ignored and every item view is made anew, where the real
            // list refreshes only the items in the range.
            Refresh();
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var listView = (SfListView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= listView.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += listView.OnItemsChanged;
            listView.Refresh();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Each item that passes the filter gets its view at once, with no scrolling or reuse of
        /// views, unlike the real, virtualizing list.
        /// </summary>
        void Refresh()
        {
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            var span = LayoutManager == null ? 1 : LayoutManager.SpanCount;
            var index = 0;
            foreach (var item in ItemsSource)
            {
                if (DataSource.Filter != null && !DataSource.Filter(item))
                    continue;
                var content = ItemTemplate.CreateContent();
                var view = content as View ?? ((ViewCell)content).View;
                view.BindingContext = item;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) =>
                {
                    SelectedItem = item;
                    ItemTapped?.Invoke(this, new ItemTappedEventArgs { ItemData = item });
                };
                view.GestureRecognizers.Add(tap);
                if (Orientation == Orientation.Horizontal)
                    Children.Add(view, index / span, index % span);
                else
                    Children.Add(view, index % span, index / span);
                index++;
            }
        }
    }

    public class GridLayout
    {
        public int SpanCount { get; set; } = 1;
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public object ItemData { get; internal set; }
    }

    public enum AutoFitMode
    {
        Height,
        DynamicHeight
    }

    public enum LoadMoreOption
    {
        None,
        AutoOnScroll
    }

    public enum Orientation
    {
        Vertical,
        Horizontal
    }
}
