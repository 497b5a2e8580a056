using System;
using System.Globalization;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// Shows a ticked box for true and an empty box for false.
    /// </summary>
    public class TaskCheckboxImageDisplayConverter : IValueConverter
    {
        public const string CheckedImage = "checkbox_checked.png";
        public const string UncheckedImage = "checkbox_unchecked.png";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything but the boolean true, including null or a non-boolean, shows the empty box.
            return ImageSource.FromFile(value is bool completed && completed ? CheckedImage : UncheckedImage);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: binding back throws NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
