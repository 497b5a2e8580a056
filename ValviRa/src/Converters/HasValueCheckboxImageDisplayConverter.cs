using System;
using System.Globalization;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// Shows a ticked box when the value is set, such as the date an invitation was sent.
    /// </summary>
    public class HasValueCheckboxImageDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ImageSource.FromFile(value != null ? TaskCheckboxImageDisplayConverter.CheckedImage : TaskCheckboxImageDisplayConverter.UncheckedImage);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
