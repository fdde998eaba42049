/*
 * Negates a bound boolean for display; the reverse direction returns null.
 */
using System;
using Xamarin.Forms;

namespace NorraLix.Converters
{
    public class BoolValueReverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed bool: null throws NullReferenceException and any other
            // type throws InvalidCastException.
            var boolValue = (bool)value;
            if (boolValue)
            {
                return false;
            }

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
