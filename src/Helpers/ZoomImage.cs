using System;
using Xamarin.Forms;

namespace NorraLix.Helpers
{
    /// <summary>
    /// The album's picture: an Image that a pinch zooms.
    /// </summary>
    public class ZoomImage : Image
    {
        public ZoomImage()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += (sender, e) =>
            {
                if (e.Status == GestureStatus.Running)
                    Scale = Math.Max(1, Scale * e.Scale);
            };
            GestureRecognizers.Add(pinch);
        }
    }
}
