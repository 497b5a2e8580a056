using System;
using System.Globalization;
using ValviRa.Model.Extensions;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// Shows the long due date of a task or payment; nothing when it has no due date.
    /// </summary>
    public class TaskDueDateDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as Model.Task).GetDisplayDueDate();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
