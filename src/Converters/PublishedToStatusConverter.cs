/*
 * Maps a nullable published flag to one of three fixed status labels for display.
 */
using System;
using Xamarin.Forms;

namespace NorraLix.Converters
{
    public class PublishedToStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null gets its own placeholder label. Any non-null value must be a bool, or the cast
            // throws InvalidCastException.
            if (value == null)
            {
                return "#Belirsiz";
            }

            var isPublished = (bool)value;
            if (isPublished)
            {
                return "Yayında";
            }

            return "Yayında Değil";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
