/*
 * Maps a bound past-due flag to a header text colour; TaskDueDateColorConverter reuses
 * PastDueColor, so rows and headers share one red.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// Red for a past-due group header, otherwise the header text colour.
    /// </summary>
    public class TaskPastDueColorConverter : IValueConverter
    {
        public static readonly Color PastDueColor = Color.FromHex("#ff0404");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value counts as not past due and gives black.
            return value is bool isPastDue && isPastDue ? PastDueColor : Color.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
