/*
 * Supplies currency name and ISO code lists, and a CultureInfo for a given code.
 */
using System.Collections.Generic;
using System.Globalization;

namespace ValviRa.Interfaces {
    public interface ICurrencyManager  {
        CultureInfo GetCulture(string code);
        List<string> CurrencyNames ();
        List<string> IsoCurrencyCodes ();
    }
}
