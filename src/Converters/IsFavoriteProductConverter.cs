/*
 * Maps a product id to a color string: a highlight color when the id is stored as a favorite,
 * otherwise white (#fff).
 */
using NorraLix.Helpers;
using System;
using Xamarin.Forms;

namespace NorraLix.Converters
{
    public class IsFavoriteProductConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return "#fff";
            }

            // Each conversion re-reads and deserializes the stored favorites list, and the value
            // must unbox as int.
            if (FavoriteProductHelper.IsHasProduct((int)value))
            {
                return "#d1ea00";
            }

            return "#fff";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "#fff";
        }
    }
}
