// Stand-in for the Syncfusion.SfNavigationDrawer.XForms assembly (SfNavigationDrawer), written from the app's callers in src/.
using Xamarin.Forms;

namespace Syncfusion.SfNavigationDrawer.XForms
{
    /// <summary>Shows ContentView and, while the drawer is open, DrawerContentView over it at the Position edge.</summary>
    public class SfNavigationDrawer : Grid
    {
        readonly ContentView drawer = new ContentView();
        View contentView;
        Position position;
        bool open;

        public View ContentView
        {
            get { return contentView; }
            set { contentView = value; Refresh(); }
        }

        public View DrawerContentView
        {
            get { return drawer.Content; }
            set { drawer.Content = value; }
        }

        public Position Position
        {
            get { return position; }
            set { position = value; Refresh(); }
        }

        public double DrawerHeight
        {
            get { return drawer.HeightRequest; }
            set { drawer.HeightRequest = value; }
        }

        /// <summary>
        /// These four are only stored in this stub; the Syncfusion drawer sizes its header, footer
        /// and drawer width and places the header from them.
        /// </summary>
        public double DrawerHeaderHeight { get; set; }

        public double DrawerFooterHeight { get; set; }

        public double DrawerContentWidth { get; set; }

        public HeaderPosition DrawerHeaderPosition { get; set; }

        public void ToggleDrawer()
        {
            open = !open;
            Refresh();
        }

        void Refresh()
        {
            Children.Clear();
            if (contentView != null)
                Children.Add(contentView);
            drawer.VerticalOptions = position == Position.Top ? LayoutOptions.Start : LayoutOptions.End;
            if (open)
                Children.Add(drawer);
        }
    }

    public enum Position
    {
        Top,
        Bottom
    }

    public enum HeaderPosition
    {
        Below
    }
}
