// Stand-in for the Syncfusion.SfPullToRefresh.XForms assembly (SfPullToRefresh), written from the app's callers in src/.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfPullToRefresh.XForms
{
    /// <summary>Shows PullableContent; pulling it down (a swipe down) starts a refresh.</summary>
    public class SfPullToRefresh : ContentView
    {
        public static readonly BindableProperty IsRefreshingProperty =
            BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(SfPullToRefresh), false, BindingMode.TwoWay);

        public SfPullToRefresh()
        {
            var pull = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
            pull.Swiped += (sender, e) =>
            {
                IsRefreshing = true;
                Refreshing?.Invoke(this, EventArgs.Empty);
                // This stub raises Refreshed at once after Refreshing; the Syncfusion control
                // raises Refreshed when refreshing ends.
                Refreshed?.Invoke(this, new RefreshedEventArgs());
            };
            GestureRecognizers.Add(pull);
        }

        public event EventHandler Refreshing;

        public event EventHandler<RefreshedEventArgs> Refreshed;

        public bool IsRefreshing
        {
            get { return (bool)GetValue(IsRefreshingProperty); }
            set { SetValue(IsRefreshingProperty, value); }
        }

        public View PullableContent
        {
            get { return Content; }
            set { Content = value; }
        }

        public Color ProgressBackgroundColor { get; set; }

        public double RefreshContentHeight { get; set; }

        public double RefreshContentWidth { get; set; }

        public TransitionType TransitionMode { get; set; }
    }

    public class RefreshedEventArgs : EventArgs
    {
    }

    public enum TransitionType
    {
        SlideOnTop,
        Push
    }
}
