/*
 * Converts a bound value to a boolean for one-way bindings; ConvertBack throws, so a two-way
 * binding fails.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// True when the string is neither null nor empty.
    /// </summary>
    public class StringHasValueBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string, such as a number, counts as empty here and gives
            // false.
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
