using System;
using System.Globalization;
using ValviRa.Model;
using ValviRa.Model.Extensions;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// True for a vendor the couple has filled in, false for a stub vendor.
    /// </summary>
    public class VendorIsNotStubBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value as Vendor).IsStubVendor();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
