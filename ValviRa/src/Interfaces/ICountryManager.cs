/*
 * Supplies country name and ISO code lists, plus the current country code.
 */
using System.Collections.Generic;

namespace ValviRa.Interfaces {
    public interface ICountryManager {
        List<string> CountryNames ();
        List<string> IsoCountryCodes ();
        string CurrentCountryCode { get; }
    }
}
