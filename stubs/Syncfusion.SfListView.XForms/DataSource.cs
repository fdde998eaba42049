// Stand-in for Syncfusion's DataSource (namespace Syncfusion.DataSource), kept in the Syncfusion.SfListView.XForms
// stand-in, written from the app's callers in src/.
using System;

namespace Syncfusion.DataSource
{
    /// <summary>The items an SfListView shows: those that Filter lets through.</summary>
    public class DataSource
    {
        readonly Action refresh;

        internal DataSource(Action refresh)
        {
            this.refresh = refresh;
        }

        public Predicate<object> Filter { get; set; }

        /// <summary>Applies Filter to the list's items again.</summary>
        public void RefreshFilter()
        {
            refresh();
        }
    }
}
