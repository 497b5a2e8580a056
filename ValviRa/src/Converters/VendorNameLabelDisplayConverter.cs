using System;
using System.Globalization;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// Shows the vendor's display name, or a prompt to pick one when there is no vendor.
    /// </summary>
    public class VendorNameLabelDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Vendor vendor ? vendor.DisplayName() : "Select a vendor";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
