/*
 * Turns a picked media file into an image source that opens the file's stream only when needed.
 */
using System;
using Xamarin.Forms;

namespace NorraLix.Converters
{
    public class MediaFileToImageConverter : IValueConverter
    {
        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var mediaFile = (Plugin.Media.Abstractions.MediaFile)value;
            // FromStream takes a factory, so GetStream runs each time the image loads rather than
            // here. A null value only fails at that point, when the factory dereferences it.
            return ImageSource.FromStream(() =>
            {
                return mediaFile.GetStream();
            });
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion Public Methods
    }
}
