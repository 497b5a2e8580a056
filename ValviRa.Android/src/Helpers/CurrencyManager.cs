/*
 * Derives currency data once, in the static constructor, from the runtime's specific cultures and
 * serves it through ICurrencyManager as a Xamarin.Forms dependency. Two parallel lists hold the
 * ISO codes and the display labels in the same order. A case-insensitive map links each code to
 * the first culture that uses it. GetCulture uses that map to produce a copy of the current
 * culture that formats money with the chosen currency's symbol.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ValviRa.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(ValviRa.Android.Helpers.CurrencyManager))]
namespace ValviRa.Android.Helpers
{
    public class CurrencyManager : ICurrencyManager
    {
        private static readonly List<string> Codes;
        private static readonly List<string> CurrencyEnglishNames;
        private static readonly Dictionary<string, CultureInfo> CulturesByCurrencyCode;

        /// <summary>
        /// Only the currency symbol changes, while separators, digit counts and patterns stay those
        /// of the current culture. Example: with an en-US current culture and code "eur", matched
        /// regardless of case, amounts are shown with the euro sign instead of $.
        /// </summary>
        public CultureInfo GetCulture(string code)
        {
            // get a CultureInfo that matches the selected currency
            CulturesByCurrencyCode.TryGetValue(code, out CultureInfo match);

            // clone it so that we don't modify the original (which shares references)
            var clone = (CultureInfo)CultureInfo.CurrentCulture.Clone();

            // An unknown code leaves the clone as a plain copy of the current culture.
            if (match != null)
            {
                // change the CurrencySymbol
                clone.NumberFormat.CurrencySymbol = new RegionInfo(match.Name).CurrencySymbol;
            }

            return clone;
        }

        public List<string> IsoCurrencyCodes()
        {
            return Codes;
        }

        public List<string> CurrencyNames()
        {
            return CurrencyEnglishNames;
        }

        static CurrencyManager()
        {
            // GroupBy keeps cultures in enumeration order, so First picks the earliest culture
            // that uses each currency code.
            CulturesByCurrencyCode = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .Select(c => new { Culture = c, CurrencyCode = new RegionInfo(c.Name).ISOCurrencySymbol })
                .GroupBy(x => x.CurrencyCode)
                .ToDictionary(g => g.Key, g => g.First().Culture, StringComparer.OrdinalIgnoreCase);

            Dictionary<string, RegionInfo> currencies = new Dictionary<string, RegionInfo>();
            IEnumerable<RegionInfo> regionInfoCurrencies = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .Select(x => new RegionInfo(x.Name));

            foreach (RegionInfo currency in regionInfoCurrencies)
            {
                // Deduplicates by currency code as the map above does, but keeps the RegionInfo so
                // the label data can be read.
                if (!currencies.ContainsKey(currency.ISOCurrencySymbol))
                {
                    currencies.Add(currency.ISOCurrencySymbol, currency);
                }
            }

            var currencyList = currencies.Values.OrderBy(x => x.CurrencyEnglishName);

            CurrencyEnglishNames = new List<string>();
            Codes = new List<string>();

            foreach (var currency in currencyList)
            {
                // The label joins the English name and the symbol, for example "Euro (€)". Codes
                // gets the matching ISO code at the same index.
                CurrencyEnglishNames.Add(currency.CurrencyEnglishName + " (" + currency.CurrencySymbol + ")");
                Codes.Add(currency.ISOCurrencySymbol);
            }
        }
    }
}
