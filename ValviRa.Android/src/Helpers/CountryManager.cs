/*
 * Builds two parallel lists of countries once per process from the runtime's specific cultures and
 * exposes them through ICountryManager, registered as a Xamarin.Forms dependency. The static
 * constructor fills both lists in the same loop, so index i in the names list and index i in the
 * codes list describe the same region. Callers receive the shared list instances themselves.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ValviRa.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(ValviRa.Android.Helpers.CountryManager))]
namespace ValviRa.Android.Helpers
{
    public class CountryManager : ICountryManager
    {
        private static readonly List<string> CountryCodes;
        private static readonly List<string> CountryEnglishNames;

        public List<string> IsoCountryCodes()
        {
            return CountryCodes;
        }

        public string CurrentCountryCode
        {
            // Not taken from the cached lists; it reports the region of the current culture each
            // time it is read.
            get { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
        }

        public List<string> CountryNames()
        {
            return CountryEnglishNames;
        }

        static CountryManager()
        {
            Dictionary<string, RegionInfo> regions = new Dictionary<string, RegionInfo>();
            IEnumerable<RegionInfo> regionInfos = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .Select(x => new RegionInfo(x.Name));

            foreach (RegionInfo region in regionInfos)
            {
                // Several cultures can share one region, so only the first culture seen for each
                // two-letter code is kept.
                if (!regions.ContainsKey(region.TwoLetterISORegionName))
                {
                    regions.Add(region.TwoLetterISORegionName, region);
                }
            }

            // Sorted by display name, and the codes list inherits this order because both lists
            // are filled in the loop below.
            var regionsList = regions.Values.OrderBy(x => x.DisplayName);

            CountryEnglishNames = new List<string>();
            CountryCodes = new List<string>();

            foreach (var countryRegion in regionsList)
            {
                CountryEnglishNames.Add(countryRegion.DisplayName);
                CountryCodes.Add(countryRegion.TwoLetterISORegionName);
            }
        }
    }
}
