/*
 * Pairs a MediaFile from the media plugin with a Xamarin.Forms ImageSource.
 */
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace NorraLix.Models
{
    public class TicketImage
    {
        public ImageSource ImageSource { get; set; }

        public MediaFile MediaFile { get; set; }
    }
}
