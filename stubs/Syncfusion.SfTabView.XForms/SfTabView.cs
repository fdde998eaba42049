// Stand-in for the Syncfusion.SfTabView.XForms assembly (SfTabView), written from the app's callers in src/.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    /// <summary>Shows a row of tab titles, each tappable, and below it the selected tab.</summary>
    [ContentProperty(nameof(Items))]
    public class SfTabView : StackLayout
    {
        public SfTabView()
        {
            Items.CollectionChanged += (sender, e) => Refresh();
        }

        public event EventHandler<TabItemTappedEventArgs> TabItemTapped;

        public ObservableCollection<SfTabItem> Items { get; } = new ObservableCollection<SfTabItem>();

        /// <summary>
        /// Only stored in this stub; the Syncfusion tab view uses it to show headers as text, image
        /// or both.
        /// </summary>
        public TabDisplayMode DisplayMode { get; set; }

        public object SelectedItem { get; private set; }

        void Refresh()
        {
            if (SelectedItem == null && Items.Count > 0)
                SelectedItem = Items[0];
            var titles = new StackLayout { Orientation = StackOrientation.Horizontal };
            foreach (var item in Items)
            {
                var title = new Label
                {
                    Text = item.Title,
                    FontFamily = item.TitleFontFamily,
                    TextColor = item == SelectedItem ? item.SelectionColor : item.TitleFontColor
                };
                if (item.TitleFontSize > 0)
                    title.FontSize = item.TitleFontSize;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) =>
                {
                    SelectedItem = item;
                    // The args carry nothing here; the Syncfusion args name the tapped tab and can
                    // cancel the selection.
                    TabItemTapped?.Invoke(this, new TabItemTappedEventArgs());
                    Refresh();
                };
                title.GestureRecognizers.Add(tap);
                titles.Children.Add(title);
            }
            Children.Clear();
            Children.Add(titles);
            if (SelectedItem != null)
                Children.Add((SfTabItem)SelectedItem);
        }
    }

    /// <summary>One tab: its Title goes in the title row, its Content shows while it is selected.</summary>
    public class SfTabItem : ContentView
    {
        public string Title { get; set; }

        public string TitleFontFamily { get; set; }

        public Color TitleFontColor { get; set; } = Color.Default;

        public double TitleFontSize { get; set; }

        public Color SelectionColor { get; set; } = Color.Default;
    }

    public class TabItemTappedEventArgs : EventArgs
    {
    }

    public enum TabDisplayMode
    {
        Text
    }
}
