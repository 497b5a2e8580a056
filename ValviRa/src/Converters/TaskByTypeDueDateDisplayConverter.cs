using System;
using System.Globalization;
using ValviRa.Model.Extensions;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// In a list grouped by vendor type no header tells when a task is due, so each row shows the
    /// text the date grouping would head it with.
    /// </summary>
    public class TaskByTypeDueDateDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Model.Task task ? task.TasksByDateGroupHeaderText() : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
