using System;
using System.Globalization;
using ValviRa.Helpers;
using ValviRa.Interfaces;
using Xamarin.Forms;

namespace ValviRa.Converters
{
    /// <summary>
    /// Formats an amount as currency in the culture for the wedding's currency code, as the home
    /// page does; no amount shows nothing.
    /// </summary>
    public class DecimalCurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is decimal amount))
                return null;

            var currencyCulture = DependencyService.Get<ICurrencyManager>().GetCulture(Settings.CurrencyCode);
            return amount.ToString("C", currencyCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
