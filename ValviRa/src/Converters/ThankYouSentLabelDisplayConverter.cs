using System;
using System.Globalization;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// Labels the thank-you check box of a guest party.
    /// </summary>
    public class ThankYouSentLabelDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any non-boolean value reads as not sent.
            return value is bool sent && sent ? "Thank you note sent" : "Thank you note not sent";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; the label is never parsed back.
            throw new NotSupportedException();
        }
    }
}
