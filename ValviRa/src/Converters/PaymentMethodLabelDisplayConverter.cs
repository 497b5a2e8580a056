using System;
using System.Globalization;
using System.Linq;
using ValviRa.ViewModel.Payment;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// Shows the label of the stored payment method value, such as "Credit card" for "credit".
    /// </summary>
    public class PaymentMethodLabelDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return PaymentViewModelBase.PaymentMethods.FirstOrDefault(method => Equals(method.Value, value))?.Label;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
