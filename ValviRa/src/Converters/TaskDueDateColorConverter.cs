using System;
using System.Globalization;
using ValviRa.Model.Extensions;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// Red for a task that is past due, otherwise the detail text colour.
    /// </summary>
    public class TaskDueDateColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as Model.Task).IsPastDue() ? TaskPastDueColorConverter.PastDueColor : Color.FromHex("#4D4D4D");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
