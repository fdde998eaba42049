// Stand-in for the Syncfusion.SfComboBox.XForms assembly (SfComboBox), written from the app's callers in src/.
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    /// <summary>
    /// Shows the selected item (or Text while none is), then every item of DataSource, made from ItemTemplate or
    /// shown by DisplayMemberPath. Tapping an item selects it and raises SelectionChanged.
    /// </summary>
    public class SfComboBox : StackLayout
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox), null,
                propertyChanged: OnDataSourceChanged);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((SfComboBox)bindable).Refresh());

        string text;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public string DisplayMemberPath { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; Refresh(); }
        }

        public Color TextColor { get; set; } = Color.Default;

        public string FontFamily { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        public bool ShowBorder { get; set; }

        public double DropDownCornerRadius { get; set; }

        static void OnDataSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var comboBox = (SfComboBox)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= comboBox.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += comboBox.OnItemsChanged;
            comboBox.Refresh();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        Label ItemLabel(object item)
        {
            var label = new Label { TextColor = TextColor, FontFamily = FontFamily, BindingContext = item };
            label.SetBinding(Label.TextProperty, DisplayMemberPath ?? ".");
            return label;
        }

        /// <summary>
        /// The real SfComboBox keeps its items in a drop-down that opens on tap. Here every item is
        /// always laid out under the selected one, and the whole view is rebuilt on each change.
        /// </summary>
        void Refresh()
        {
            Children.Clear();
            Children.Add(SelectedItem == null ? new Label { Text = Text, TextColor = TextColor, FontFamily = FontFamily } : ItemLabel(SelectedItem));
            if (DataSource == null)
                return;
            foreach (var item in DataSource)
            {
                var view = ItemTemplate == null ? ItemLabel(item) : (View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) =>
                {
                    SelectedItem = item;
                    SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
                };
                view.GestureRecognizers.Add(tap);
                Children.Add(view);
            }
        }
    }

    /// <summary>
    /// Syncfusion's arguments carry the chosen item as Value. These carry nothing, so a handler
    /// must read SelectedItem.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
    }
}
